using System;
using MobileFramework.Config;
using MobileFramework.Forms;
using Module.Common.Data.Anagrafiche;
using Xamarin.Forms.Xaml;

namespace Module.TracciaOrdini
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TracciaOrdiniPage : ContentPageEngine
    {
        readonly TracciaOrdiniViewModel vm;

        public TracciaOrdiniPage(TracciaOrdiniService service)
        {
            // Agent and office users type any customer code and see the customer on each row; a
            // customer user searches his own code.
            BindingContext = vm = new TracciaOrdiniViewModel(this, service.AdminMode || service.OfficeMode);
            InitializeComponent();
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonCerca);

            vm.SearchDateTo = DateTime.Today.AddDays(3);
            vm.SearchDateFrom = DateTime.Today.AddDays(-20);
            vm.CustomerCode = appEngine.AuthService.UserInfo.Get(CustomUserInfo.CustomerCode.ToString(), "");
        }
    }
}
