/*
 * Root master-detail page built from a module's MasterdetailOptions. The constructor sets the
 * master behavior, then builds the master and detail pages, filling missing options with defaults.
 * The master page is created from a type, MasterDetailLeftMenuPage by default, and borrows the
 * hamburger menu's title and icon when it has none. The detail page wraps the first detail
 * module's root page in an IconNavigationPage. Back presses are delegated to the engine's
 * navigation.
 */
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using Xamarin.Forms;
using iOS = Xamarin.Forms.PlatformConfiguration.iOS;
using FormsPlugin.Iconize;
using Xamarin.Forms.Xaml;

namespace MobileFramework.Forms.StandardPage.MasterDetail
{
    public partial class MasterDetailRootPage : MasterDetailPage
    {
        public MasterDetailRootPage(MasterDetailModuleBase service)
        {
            InitializeComponent();
            var options = service.Configurator;
            this.MasterBehavior = options.MasterBehavior;
            this.Master = _masterPage(options);
            this.Detail = _detailPage(options);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Turns on the iOS safe area so content stays clear of the status bar and screen
            // cutouts; other platforms ignore this setting.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
        }

        Page _masterPage(MasterdetailOptions options)
        {
            if (options.MasterPageType == null)
            {
                // The default is written back into the options object, so later reads of
                // MasterPageType see it too.
                options.MasterPageType = typeof(MasterDetailLeftMenuPage);
            }

            var result = AppModuleSupport.Instance.OpenPageFromType(options.MasterPageType);
            if (string.IsNullOrWhiteSpace(result.Title))
			{
                // MasterDetailPage rejects a master page without a Title, so an empty or
                // whitespace title is replaced with the hamburger menu's.
                result.Title = AppEngine.Instance.HamburgerMenu.Title;
			}

            if (string.IsNullOrWhiteSpace(result.Icon))
			{
                result.Icon = AppEngine.Instance.HamburgerMenu.Icon;
			}

            return result;
        }

        Page _detailPage(MasterdetailOptions options)
        {
            if (options.FirstDetailService == null)
            {
                // Falls back to the first hamburger item's module, then to a DummyService if that
                // is still null, so OpenRootPage always has a module to call.
                options.FirstDetailService = AppEngine.Instance.HamburgerMenu.First()?.AppModule;
            }

            if (options.FirstDetailService == null)
                options.FirstDetailService = new DummyService();

            var navpage = new IconNavigationPage(options.FirstDetailService.OpenRootPage());

            StaticDesigner.OnPlatform.Designer.SetupStatusBar(navpage);

            return navpage;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true tells the platform the press was handled.
            return AppEngine.Instance.Navigation.BackButtonAction();
        }
    }
}
