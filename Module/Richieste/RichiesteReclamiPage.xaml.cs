/*
 * Code-behind for the complaint form page. The constructor makes a RichiesteReclamiViewModel the
 * binding context and applies the default button style to the execute button. OnOpenAsync then
 * fills the view model from the logged-in user's data and from the module's run options.
 * OnDisappearing restores the saved localization coordinate when one is held.
 */
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using MobileFramework.Forms;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Localization;
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static MobileFramework.Config.StaticConfig;

namespace Module.Richieste
{
    public partial class RichiesteReclamiPage : ContentPageEngine, IServiceRootPage
    {
        private RichiesteReclamiViewModel vm;
        private Type beforeLocalLocalizationCoordinate = null;

        public RichiesteReclamiPage()
        {
            InitializeComponent();
            BindingContext = this.vm = new RichiesteReclamiViewModel(this);
            MobileFramework.Config.StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonExecute);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void OnOpenAsync(AppModuleOptions options, IAppModule Service)
        {
            // Reads the user's customer code, with an empty string when the entry is missing.
            vm.CustomerCode = appEngine.AuthService.UserInfo.Get(Module.Common.Data.Anagrafiche.CustomUserInfo.CustomerCode.ToString(), "");
            // The customer row is shown only when a non-blank code was found.
            vm.IsCustomerVisible = !String.IsNullOrWhiteSpace(vm.CustomerCode);

            vm.RequestObject = options.RunOptions.GetMapValue("object", "");
            // A subject passed by the caller, for example "object" = "Billing", is shown but
            // locked; with no subject the user must type one.
            vm.IsRequestObjectEnabled = String.IsNullOrWhiteSpace(vm.RequestObject);

            vm.RequestText = "";
        }

        protected override void OnDisappearing()
        {
            if (beforeLocalLocalizationCoordinate != null)
            {
                I18n.ChangeLocalLocalizationCoordinate(beforeLocalLocalizationCoordinate);
            }
            base.OnDisappearing();
        }
    }
}
