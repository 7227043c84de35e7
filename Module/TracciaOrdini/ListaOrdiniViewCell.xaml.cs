using System;
using MobileFramework.Config;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Module.TracciaOrdini
{
    /// <summary>
    /// One order row; its button opens the complaint form for that order.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaOrdiniViewCell : ViewCell
    {
        public ListaOrdiniViewCell()
        {
            InitializeComponent();
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonSegnalazioni);
        }

        void DoSegnalazione(object sender, EventArgs e)
        {
            var item = (OrderListItem)BindingContext;
            item.ParentViewModel.DoSegnalazione(item.Entity);
        }
    }
}
