/*
 * Shows one order's detail page: the constructor builds a view model from the given order, binds
 * the page to it, then hooks the product list's events so each tap clears the row selection.
 */
using MobileFramework.Config;
using MobileFramework.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Module.TracciaOrdini
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DettaglioOrdinePage : ContentPageEngine
    {
        DettaglioOrdineViewModel vm;

        private DettaglioOrdinePage() { }
        public DettaglioOrdinePage(OrderListItem ordine)
        {

            BindingContext = vm = new DettaglioOrdineViewModel(this, ordine);

            InitializeComponent();

            listaProdotti.ItemSelected += OnItemSelected;
            listaProdotti.ItemTapped += OnItemTapped;
        }



        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }


        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A null tapped item leaves the selection as it is.
            if (e.Item == null)
                return;

            ((ListView)sender).SelectedItem = null;
        }
    }
}
