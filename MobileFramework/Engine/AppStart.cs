/*
 * Drives application startup. Go creates the AppEngine and initializes it, then lets the app
 * register its modules and build its hamburger menu through the callbacks given to the
 * constructors. Finally it starts navigation and sends buffered analytics. Each callback runs in
 * its own try block, so a failure there is logged with a debug dialog and the remaining steps
 * still run.
 */
using MobileFramework.DataController;
using MobileFramework.Engine.Module;
using System;
using Xamarin.Forms;

namespace MobileFramework.Engine
{
    /// <summary>
    /// Manage the AppEgine startup and configurationd
    /// </summary>
    public class AppStart
    {
        private Application app;
        private Action<ModuleMapping> applicationMappingAction;
        private Action<HamburgerMenu> defineHamburgerMenuAction;

        /// <summary>
        /// Optional: for integration safe mode
        /// </summary>
        public CustomUserInfoDataControllerBase InfoUtenteController { get; set; }

        public AppStart(Application app)
        {
            this.app = app;
        }

        /// <summary>
        /// Chained constructors let a caller pass only the callbacks it needs; any callback not
        /// given stays null.
        /// </summary>
        public AppStart(Application app, Action<ModuleMapping> applicationMapping = null)
            : this(app)
        {
            this.applicationMappingAction = applicationMapping;
        }

        public AppStart(Application app, Action<ModuleMapping> applicationMapping = null, Action<HamburgerMenu> defineHamburgerMenu = null)
            : this(app, applicationMapping)
        {
            this.defineHamburgerMenuAction = defineHamburgerMenu;
        }


        public void Go()
        {
            // The controller is handed to the engine, which passes it to AuthService at
            // construction.
            AppEngine engine = new AppEngine(app, InfoUtenteController);
            engine.CustomUserInfoController = InfoUtenteController;  // Optional 
                                                                     //se passato, è per la safe mode

            engine.Initialize();

            //ora registro i moduli previsti dall'app
            try
            {
                Logger.Instance.Info("Call App.applicationMApping(AppEngine) for registering AppModule/Service");
                // Registration happens after Initialize, so modules are mapped against an engine
                // whose databases and services are already set up.
                this.applicationMappingAction(engine.ModuleMapping);
            }
            catch (Exception e)
            {
                Logger.Instance.Error("Error in module applicatiionmapping", e, true);
            }

            //per il safe mode
            engine.ModuleMapping.AddService(new DummyService());

            //creo hamburgerMenu
            try
            {
                Logger.Instance.Info("Call App.defineHamburgerMenu(AppEngine) for build hamburger menu");
                this.defineHamburgerMenuAction(engine.HamburgerMenu);
            }
            catch (Exception e)
            {
                Logger.Instance.Error("Error building hamburger menu", e, true);
            }

            Logger.Instance.Info("Application, start navigation");

            // Runs after module registration and menu building, so both are in place when
            // navigation begins.
            engine.AuthService.ValidateCachedDataAndStartNavigation();

            Logger.Instance.Info("Analytics data: sendBufferDataAsync in application start");
            // The send is started last and not awaited, so Go returns without waiting for it.
            engine.AnalyticsManager.SendBufferDataAsync(true);
        }
    }
}
