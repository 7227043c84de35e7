/*
 * Registers the app's module services with the framework's ModuleMapping and builds the side menu
 * from them. ApplicationMapping wires the login, logout and change-password services and both root
 * pages, then adds the remaining modules. DefineHamburgerMenu then refers to services only by
 * their NAME strings, each with an "md-" icon name that PictureBase.Parse turns into an Iconize
 * icon. The contacts tile is a BrowserService whose address comes from the app configuration.
 */
using MobileFramework.Config;
using MobileFramework.DataController;
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Picture;
using MobileFramework.Forms.StandardPage.MasterDetail;
using MobileFramework.Forms.StandardPage.PushMessage;
using Module.Auth;
using Module.Browser;
using Module.Common.Data.Anagrafiche;
using Module.Documenti;
using Module.Fatture;
using Module.Main;
using Module.MieFatture;
using Module.PreOrdine;
using Module.Preventivo;
using Module.Richieste;
using Module.SbloccoOrdini;
using Module.Settings;
using Module.TracciaOrdini;
using Module.UserInfo;
using Module.Valutazione;

namespace MobileApp
{
    /// <summary>
    /// The concrete application the platform starts: registers the modules in the build and the side menu.
    /// </summary>
    public class App : AppBase
    {
        public App() : base(typeof(App)) { }

        /// <summary>
        /// The property is expression-bodied, so each read creates a new InfoUtenteController; no
        /// instance is kept between reads.
        /// </summary>
        public override CustomUserInfoDataControllerBase CustomInfoUtenteController => new InfoUtenteController();

        public override void Initialize() { }

        public override void ApplicationMapping(ModuleMapping moduleMapping)
        {
            // One LoginService instance is both the login service and the root page for anonymous
            // users, so both roles share its state.
            var login = new LoginService();
            moduleMapping.Setup.AddLoginService(login);
            moduleMapping.Setup.AddRootAnonymousService(login);
            // AddService hands back the service it registered, and that instance becomes the first
            // detail, so the logged menu fills the detail pane after login.
            var home = moduleMapping.AddService(new LoggedMenuService());
            moduleMapping.Setup.AddRootLoggedService(new MasterDetailService(new MasterdetailOptions { FirstDetailService = home }));
            moduleMapping.Setup.AddLogoutService(new LogoutService());
            moduleMapping.Setup.AddChangePasswordService(new ChangePasswordService());
            moduleMapping.AddService(new RecoveryPasswordService());
            moduleMapping.AddService(new SettingsService());
            moduleMapping.AddService(new MessageListService());
            moduleMapping.AddService(new AppInfoService());
            moduleMapping.AddService(new FattureService());
            moduleMapping.AddService(new FattureOnlineService());
            moduleMapping.AddService(new PreOrdineService());
            moduleMapping.AddService(new ChiediPreventivoService());
            moduleMapping.AddService(new DocumentiService());
            moduleMapping.AddService(new RichiesteReclamiService());
            moduleMapping.AddService(new SbloccoOrdiniService());
            moduleMapping.AddService(new EstrattoContoService());
            moduleMapping.AddService(new TracciaOrdiniService());
            moduleMapping.AddService(new RegistrationService());
            moduleMapping.AddService(new UserInfoService());
            moduleMapping.AddService(new ValutaServizioService());
            // The URL is read from the "App" section's "ContactsUrl" entry while mapping runs and
            // is passed in as a string, so a later config change does not reach this tile.
            moduleMapping.AddService(new ContattiService((string)StaticConfig.AppConfig["App"]["ContactsUrl"]));
        }

        public override void DefineHamburgerMenu(HamburgerMenu hamburgerMenu)
        {
            // Each "md-" name starts with "md-", so PictureBase.Parse returns a PictureIconize for
            // it, never an app resource image.
            hamburgerMenu.LinkServiceByName(LoggedMenuService.NAME, "MENU_HOME", PictureBase.Parse("md-home"));
            hamburgerMenu.LinkServiceByName(MessageListService.NAME, "MENU_NOTIFICHE", PictureBase.Parse("md-notifications"));
            hamburgerMenu.LinkServiceByName(UserInfoService.NAME, "MENU_USER_INFO", PictureBase.Parse("md-person"));
            hamburgerMenu.LinkServiceByName(ChangePasswordService.NAME, "MENU_CHANGE_PASSWORD", PictureBase.Parse("md-lock"));
            hamburgerMenu.LinkServiceByName(SettingsService.NAME, "MENU_SETTINGS", PictureBase.Parse("md-settings"));
            hamburgerMenu.LinkServiceByName(AppInfoService.NAME, "MENU_INFORMAZIONI", PictureBase.Parse("md-info"));
            hamburgerMenu.LinkServiceByName(LogoutModuleBase.NAME, "MENU_LOGOUT", PictureBase.Parse("md-exit-to-app"));
        }

        /// <summary>The contacts tile of the login page: opens the configured address in the browser.</summary>
        class ContattiService : BrowserService
        {
            /// <summary>
            /// The service name "app-contatti" is fixed here; only the URL varies.
            /// </summary>
            public ContattiService(string url) : base("app-contatti", url) { }
        }
    }
}
