/*
 * Provides an abstract Xamarin.Forms application that a concrete app subclasses, supplying its own
 * type, user-info controller, initialization, module mapping and hamburger menu. The constructor
 * loads configuration and designer settings from Config.json, sets up translation and culture,
 * calls the subclass's Initialize, then shows an AppLoaderPage driven by an AppStart controller.
 * Sleep and resume hooks record inactive and active events in analytics when an engine with an
 * analytics manager exists.
 */
using System;

using Acr.UserDialogs;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MobileFramework.Engine;
using MobileFramework.Config;
using MobileFramework.DataController;
using MobileFramework.Forms.StandardPage;

using System.Reflection;

namespace MobileApp
{
    public abstract class AppBase : Application, IAppStartable
    {
        /// <summary>
        /// The assembly and namespace of this type tell StaticConfig where to find the app's
        /// configuration; the assembly is also exposed as IAppStartable.AppConfigAssembly.
        /// </summary>
        protected readonly Type TypeOfMainApplication;
        public abstract CustomUserInfoDataControllerBase CustomInfoUtenteController { get; }
        public AppBase(Type typeofApp)
        {
            this.TypeOfMainApplication = typeofApp;

            #region Dati e dirottamento e stop esecuzione

            // The returned instance is discarded; the call only requests the global IUserDialogs
            // instance.
            DependencyService.Get<IUserDialogs>(DependencyFetchTarget.GlobalInstance);

            Logger.Instance.Info("Application in " + (StaticConfig.IsDebug ? "DEBUG" : "RELEASE") + " mode!");
            // Must run before the translation and localization steps, which go through
            // StaticConfig.
            StaticConfig.InitializeApp(TypeOfMainApplication.Assembly, TypeOfMainApplication.Namespace, null, "Config.json");
            
            StaticDesigner.Initialize(null, "Config.json");
            #endregion

            #region Fissa la lingua del programma
            StaticConfig.InitializeTranslation(typeof(Resources.AppResources));
            
            global::MobileApp.Resources.AppResources.Culture = StaticConfig.Support.SetupLocalization();
            #endregion

            // Runs inside the base constructor, so subclass constructor bodies have not yet
            // executed when Initialize and CustomInfoUtenteController are called.
            this.Initialize();

            var controller = new AppStart(this, ApplicationMapping, DefineHamburgerMenu);
            controller.InfoUtenteController = CustomInfoUtenteController;

            Application.Current.MainPage = new AppLoaderPage(controller, null);
            StaticDesigner.OnPlatform.InizializeComplete();
        }

        public abstract void Initialize();
        public abstract void ApplicationMapping(ModuleMapping moduleMapping);
        public abstract void DefineHamburgerMenu(HamburgerMenu hamburgerMenu);

        Assembly IAppStartable.AppConfigAssembly => TypeOfMainApplication.Assembly;

        protected override void OnStart()
        {
            Logger.Instance.Debug("App OnStart event");
            // Handle when your app starts
        }
        protected override void OnSleep()
        {
            Logger.Instance.Debug("App OnSleep event");

            var handler = AppEngine.Instance;
            // Analytics is skipped when no engine or analytics manager exists yet.
            if (handler != null && handler.AnalyticsManager != null)
            {
                //Register in Buffer send transaction end application
                handler.AnalyticsManager.RegisterAsync(MobileFramework.Engine.Analytics.TraceType.AppInactive, null, null);
                Logger.Instance.Info("Analytics data: sendBufferDataAsync in application sleep");
                // Neither async call is awaited, so OnSleep returns before sending finishes.
                handler.AnalyticsManager.SendBufferDataAsync(false); //Invio dati
            }

            // Handle when your app sleeps
        }
        protected override void OnResume()
        {
            Logger.Instance.Debug("App OnResume event");
            var handler = AppEngine.Instance;
            // Resume only registers the event, so it stays in the buffer until the next send.
            if (handler != null && handler.AnalyticsManager != null)
            {
                //Register in Buffer send transaction resume application
                handler.AnalyticsManager.RegisterAsync(MobileFramework.Engine.Analytics.TraceType.AppActive, null, null);
            }
            // Handle when your app resumes
        }
    }
}
