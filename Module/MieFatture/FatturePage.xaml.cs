/*
 * Hosts a search page whose view model is built in the constructor with a flag that is true in
 * admin or office mode, with two buttons given default styling and a default date range set. When
 * the page is opened, the customer fields are shown and enabled only in admin or office mode, and
 * customer mode hands a search to the service-state check.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Module.Common.Data.Anagrafiche;

using MobileFramework.Forms;
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using MobileFramework.Config;

namespace Module.MieFatture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FatturePage : ContentPageEngine, IServiceRootPage
    {
        private readonly AppEngine appEngine;
        private readonly FattureViewModel vm;
        private readonly FattureService Service;

        public FatturePage(FattureService service)
        {
            Service = service;
            appEngine = AppEngine.Instance;

            InitializeComponent();

            BindingContext = vm = new FattureViewModel(this, service.AdminMode || service.OfficeMode);
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonCerca);
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonAdesione);

            // The range runs from 20 days before today to 3 days after, a 23-day window.
            vm.SearchDateTo = DateTime.Today.AddDays(3);
            vm.SearchDateFrom = DateTime.Today.AddDays(-20);
        }

        public void OnOpenAsync(AppModuleOptions options, IAppModule service)
        {
            vm.IsCustomerVisible = Service.AdminMode || Service.OfficeMode;
            vm.IsCustomerEnabled = Service.AdminMode || Service.OfficeMode;
            // An empty string is used when the user info holds no customer code.
            vm.CustomerCode = appEngine.AuthService.UserInfo.Get(CustomUserInfo.CustomerCode.ToString(), "");

            if (Service.CustomerMode)
            {
                // The search is passed as a callback to the state check rather than run directly.
                vm.CheckServiceState(() => vm.ExecuteSearchCommand());
            }
            else
            {
                // Outside customer mode no check is made, and the state flags are set to active.
                vm.StateActive = true;
                vm.StateNotActive = false;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The message is cleared each time the page appears.
            vm.MessageLabel = "";
        }

    }
}
