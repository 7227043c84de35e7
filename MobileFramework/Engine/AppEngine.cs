/*
 * Acts as the application-wide hub around one Application. The constructor builds the helpers,
 * managers and navigation and publishes the engine through the static Instance. Initialize then
 * starts AppCenter reporting, the SQLite core tables and device info, and only after that sets up
 * authentication, analytics and push. Static helpers wrap Xamarin.Forms Device for main-thread
 * dispatch and per-platform choices. HttpRequest combines AddressHelper, DeviceInfo and the
 * AuthService authenticator, so it depends on Initialize having already run.
 */
using MobileFramework.Config;
using MobileFramework.Config.Design;
using MobileFramework.Database.SQLite;
using MobileFramework.DataController;
using MobileFramework.Engine.Analytics;
using MobileFramework.Engine.Authentication;
using MobileFramework.Engine.Helper;
using MobileFramework.Engine.PushMessage;
using MobileFramework.Engine.Utility;
using MobileFramework.Http;
using MobileFramework.OnPlatform;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace MobileFramework.Engine
{

    public class AppEngine
    {
        /// <summary>
        /// Holds the most recently constructed engine; each new AppEngine overwrites it in its
        /// constructor.
        /// </summary>
        public static AppEngine Instance { get; private set; }
        public readonly Application CurrentApp;

        public readonly IFileHelper FileHelper;
        public readonly FileUtilities FileUtilities;
        public readonly ModuleMapping ModuleMapping;
        public readonly HamburgerMenu HamburgerMenu;

        /// <summary>
        /// Backing manager for the core tables; it stays null until StartupDatabases runs inside
        /// Initialize.
        /// </summary>
        private SQLiteManager CoreDB { get; set; }
        private SQLiteManager AppDB { get; set; }

        public readonly UIHelper UIHelper;
        public readonly AddressHelper AddressHelper;

        public AppDeviceInfo DeviceInfo { get; private set; }
        public AuthService AuthService { get; private set; }
        public readonly AnalyticsManager AnalyticsManager;
        public readonly PushMessageManager PushMessageManager;
        public Navigation Navigation { get; private set; }

        public readonly ConfigData ConfigData;
        public readonly DesignData DesignData;

        public bool IsLogged
        {
            get { return AuthService.IsLogged; }
        }

        public readonly CoreTablesContainer CoreTables = new CoreTablesContainer();
        /// <summary>
        /// Groups the table managers that share CoreDB; the setters are internal, so these
        /// properties stay null until StartupDatabases fills them.
        /// </summary>
        public  class CoreTablesContainer
        {
            public  Database.Managers.AppDictionaryTableManager AppDictionary { get; internal set; }
            public Database.Managers.AnalyticsTableManager Analytics { get; internal set; }

            public  Database.Managers.MessageTableManager Messages { get; internal set; }
         }

        public CustomUserInfoDataControllerBase CustomUserInfoController { get; internal set; }

        public AppEngine(Application app, CustomUserInfoDataControllerBase customUserInfoController = null)
        {
            // Instance is set before any collaborator is built, so code reached from these
            // constructors that reads AppEngine.Instance already sees this engine.
            AppEngine.Instance = this;
            this.CurrentApp = app;

            this.ConfigData = StaticConfig.ConfigData;
            this.DesignData = StaticDesigner.DesignData;

            this.FileHelper = DependencyService.Get<IFileHelper>();
            this.FileUtilities = new FileUtilities(this);

            this.Navigation = new Navigation(this);

            this.UIHelper = new UIHelper(this);
            this.AddressHelper = new AddressHelper();
            this.AnalyticsManager = new AnalyticsManager(this);
            this.PushMessageManager = new PushMessageManager(this);

            this.CustomUserInfoController = customUserInfoController;
            this.AuthService = new AuthService(this, this.CustomUserInfoController);

            this.ModuleMapping = new ModuleMapping();
            this.HamburgerMenu = new HamburgerMenu();

        }


        /// <summary>
        /// Order matters: SetupDeviceInfo reads CoreTables.AppDictionary, so StartupDatabases must
        /// come first, and DeviceInfo is already assigned by the time AuthService, analytics and
        /// push setup run.
        /// </summary>
        internal void Initialize()
        {
            Logger.Instance.Info("AppEngine configuration start");

            SetupMicrosoftAppCenter();
            StartupDatabases();
            SetupDeviceInfo();

            this.AuthService.Setup();
            this.AnalyticsManager.Initialize();
            this.PushMessageManager.Initilize();

            Logger.Instance.Info("AppEngine configuration completed");
        }


        /// <summary>
        /// A null action is ignored; otherwise it is queued to the UI thread and this call returns
        /// without waiting for it.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (action != null)
                Device.BeginInvokeOnMainThread(action);
        }

        /// <summary>
        /// Starts the action on a new Task that is not returned, so the caller can neither wait for
        /// completion nor observe its exceptions.
        /// </summary>
        public static void BeginAsyncAction(Action action)
        {
            var t = new Task(action);
            t.Start();
        }

        /// <summary>
        /// Runs at most one action, chosen by Device.RuntimePlatform; any platform other than iOS
        /// and Android gets Default, and a null choice does nothing.
        /// </summary>
        public static void PlatformSwitch(Action iOS = null, Action Android = null, Action Default = null)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    if (iOS != null) iOS();
                    break;

                case Device.Android:
                    if (Android != null) Android();
                    break;

                default:
                    if (Default != null) Default();
                    break;
            }
        }

        /// <summary>
        /// Any platform that is not iOS, including ones without a case here, receives the Android
        /// value.
        /// </summary>
        public static T PlatformSwitch<T>(T iOS, T Android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;

                case Device.Android:
                default:
                    return Android;
            }
        }


        public string Platform
        {
            get { return Device.RuntimePlatform; }

        }

        /// <summary>
        /// Builds a request to the service URL and adds the device UUID and version number headers
        /// plus the AuthService authenticator. It needs Initialize to have run, because DeviceInfo
        /// is only assigned there.
        /// </summary>
        public HttpRestRequest<TResponse> HttpRequest<TResponse>(string relativeUrl)
        {
            var request = new HttpRestRequest<TResponse>(this.AddressHelper.BuildServiceUrl(relativeUrl));
            request.AddRequestHeader("X-DeviceUUID", this.DeviceInfo.DeviceUUId);
            request.AddRequestHeader("X-VersionNumber", this.DeviceInfo.AppVersionNumber.ToString());

            request.Authenticator = AuthService.Authenticator;

            return request;
        }

       

        /// <summary>
        /// Reads the AppCenter key and the crash and analytics flags from config. Any exception,
        /// for example when no IAppCenterHelper is resolved, is logged with a debug dialog and
        /// startup continues.
        /// </summary>
        private void SetupMicrosoftAppCenter()
        {
            try
            {
                Logger.Instance.Warn("Setup Microsoft AppCenter");

                string appCenterKey = ConfigData.MicrosoftAppCenter.Key;
                bool crashes = ConfigData.MicrosoftAppCenter.Crashes;
                bool analytics = ConfigData.MicrosoftAppCenter.Analytics;
                DependencyService.Get<IAppCenterHelper>().StartAsync(appCenterKey,crashes,analytics);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("Error in Microsoft AppCenter.Start: " + ex.Message, ex, true);
            }

        }
        /// <summary>
        /// When the config gives no core database name, "MyCore.db" is used. All three core table
        /// managers share the same CoreDB instance, while AppDB is built with the parameterless
        /// constructor.
        /// </summary>
        void StartupDatabases()
        {

            CoreDB = new SQLiteManager(MobileFramework.Config.StaticConfig.ConfigData.App.SQLiteCoreDatabase ?? "MyCore.db");
            CoreTables.AppDictionary=  new Database.Managers.AppDictionaryTableManager(CoreDB);
            CoreTables.Analytics = new Database.Managers.AnalyticsTableManager(CoreDB);
            CoreTables.Messages = new Database.Managers.MessageTableManager(CoreDB);

            AppDB = new SQLiteManager();

        }

        
        /// <summary>
        /// DeviceInfo is backed by the AppDictionary table manager, which only exists once the core
        /// database is open.
        /// </summary>
        private void SetupDeviceInfo()
        {
         
            this.DeviceInfo = new AppDeviceInfo(this.CoreTables.AppDictionary);

        }

       
    }

}
