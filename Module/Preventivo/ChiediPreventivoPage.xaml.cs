/*
 * Quote-request page: the constructor binds a view model that starts with no product index and
 * today's delivery date, and each service open refreshes the customer code from the signed-in
 * user's info and clears the requested quantity.
 */
using MobileFramework.Config;
using MobileFramework.Engine.Module;
using MobileFramework.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Module.Common.Data.Anagrafiche;

namespace Module.Preventivo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChiediPreventivoPage : ContentPageEngine, IServiceRootPage
    {
        private ChiediPreventivoViewModel vm;
        public ChiediPreventivoPage()
        {
            BindingContext = vm = new ChiediPreventivoViewModel(this);
            InitializeComponent();
            // buttonExecute is created by InitializeComponent, so styling it must come after that
            // call.
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonExecute);
            vm.ProdottoSelectedIndex = -1;
            vm.DataConsegna = DateTime.Today;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void OnOpenAsync(AppModuleOptions options, IAppModule Service)
        {
            // An empty string is passed as the fallback when user info holds no customer code.
            this.vm.CustomerCode = appEngine.AuthService.UserInfo.Get(CustomUserInfo.CustomerCode.ToString(), "");
            vm.QuantitaRichiesta = "";
        }
    }
}
