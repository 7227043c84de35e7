/*
 * Page for the module. The constructor sets the view model, built with the service's AdminMode, as
 * binding context before InitializeComponent, so bindings declared in XAML attach to it when
 * created; it then styles buttonCerca and resets the agency index and start date to today. On
 * open, customer fields are shown and editable only in admin or office mode, and the customer code
 * is read from the signed-in user's info.
 */
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using MobileFramework.Forms;
using MobileFramework.Localization;
using Module.Common.Data.Anagrafiche;
using Module.Page.Clienti;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Module.SbloccoOrdini
{
    public partial class SbloccoOrdiniPage: ContentPageEngine, IServiceRootPage
    {
        readonly SbloccoOrdiniViewModel vm;
        readonly SbloccoOrdiniService Service;

        public SbloccoOrdiniPage(SbloccoOrdiniService service): base()
        {         
            Service = service;
            BindingContext = vm = new SbloccoOrdiniViewModel(this, service.AdminMode);
            InitializeComponent();
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonCerca);

            vm.AgencySelectedIndex = -1;
            vm.SearchDateFrom = System.DateTime.Today;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        public void OnOpenAsync(AppModuleOptions options, IAppModule service)
        {
            vm.IsCustomerVisible = Service.AdminMode || Service.OfficeMode;
            vm.IsCustomerEnabled = Service.AdminMode || Service.OfficeMode;
            vm.CustomerCode = appEngine.AuthService.UserInfo.Get(CustomUserInfo.CustomerCode.ToString());
        }

    }
}
