/*
 * Runs a page whose view model is configured from the owning service. The constructor binds the
 * view model and styles the search button. OnOpenAsync then uses the service's mode flags to
 * expose the customer field and fills in the customer code from the signed-in user.
 */
using MobileFramework.Config;
using MobileFramework.Engine.Module;
using MobileFramework.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Module.Common.Data.Anagrafiche;

namespace Module.SbloccoOrdini
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstrattoContoPage : ContentPageEngine, IServiceRootPage
    {
        private readonly EstrattoContoViewModel vm;
        public readonly EstrattoContoService Service;

        public EstrattoContoPage(EstrattoContoService service)
        {
            this.Service = service;
            // AdminMode is passed as a bool value, so the view model gets only its value at
            // construction time.
            this.BindingContext = this.vm = new EstrattoContoViewModel(this, service.AdminMode);

            InitializeComponent();
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(this.buttonCerca);
        }

        public void OnOpenAsync(AppModuleOptions options, IAppModule _service)
        {
            // Only admin or office users can see and edit the customer field.
            vm.IsCustomerVisible = Service.AdminMode || Service.OfficeMode;
            vm.IsCustomerEnabled = Service.AdminMode || Service.OfficeMode;

            // Falls back to an empty string when the user info has no customer code.
            vm.CustomerCode = this.appEngine.AuthService.UserInfo.Get(CustomUserInfo.CustomerCode.ToString(), "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears earlier messages whenever the page reappears.
            vm.MessageLabel = "";
        }

    }
}
