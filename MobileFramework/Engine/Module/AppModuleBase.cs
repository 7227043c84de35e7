/*
 * Base for app modules that build and keep a root page. OpenRootPage drops the kept page unless
 * UseCache is set, and when no page exists it runs the OnBeforeOpenRootPage hook. It returns null
 * for a locked external module or the NoShowPage type; otherwise it creates the page from RootType
 * through AppModuleSupport. A missing page or any exception is replaced by a Dummy page. Every
 * returned page then gets an empty back-button title and the OnAfterRootPageOpened hook, and a
 * page that implements IServiceRootPage has OnOpenAsync started on a worker task.
 */
using System;
using MobileFramework.Engine;
using System.Collections.Generic;
using MobileFramework.Engine.Picture;
using Xamarin.Forms;
using MobileFramework.Localization;
using System.Linq;
using MobileFramework.Forms.StandardPage;
using System.Threading.Tasks;
using System.Reflection;
using MobileFramework.Config;
using System.Collections.Concurrent;
using MobileFramework.Config.Module;

namespace MobileFramework.Engine.Module
{
    public abstract class AppModuleBase : IAppModule
    {
        /// <summary>
        /// Set by the private constructor, which every public constructor chains to.
        /// </summary>
        protected readonly AppEngine appEngine;
        public readonly Type RootType;
        private AppModuleConfig _moduleConfig;
        /// <summary>
        /// Built on the first call only; later calls return the same config even when given a
        /// different namespace.
        /// </summary>
        public AppModuleConfig GetModuleConfig(string dafaultNamespace)
        {
            if (_moduleConfig == null)
            {
                _moduleConfig = AppModuleConfig.GetInstance(GetType().GetTypeInfo().Assembly, dafaultNamespace, Name);
            }
            return _moduleConfig;
        }
        
        protected Action<AppModuleOptions> OnBeforeOpenRootPage { get; set; }
        protected Action<AppModuleOptions, Page> OnAfterRootPageOpened { get; set; }
        /// <summary>
        /// When true the root page is built once and reused across OpenRootPage calls; when false
        /// each call builds a new one.
        /// </summary>
        protected bool UseCache { get; set; }
        public Boolean ForceNavigationIfMainPage { get; set; } = true;

        private AppModuleBase() : base()
        {
            this.appEngine = AppEngine.Instance;
        }
        public AppModuleBase(Type rootType, string name, AppModuleOptions options) : this()
        {
            RootType = rootType;
            Name = name;
            AppOptions = options;
        }
        /// <summary>
        /// Supplies a fresh empty AppModuleOptions so AppOptions is not null.
        /// </summary>
        public AppModuleBase(Type rootType, string name) : this(rootType, name, new AppModuleOptions())
        {
        }


        /// <summary>
        /// Null means no page has been built, or DisposeRootPage has dropped it.
        /// </summary>
        private Page RootPage { get; set; }
        public bool IsRootPageCreated => RootPage != null;
        public string Name { get; private set; }
        public IPicture Picture { get; set; }
        public AppModuleOptions AppOptions { get; set; }
        public AppModuleStarter SetupModuleStarter { get; set; }

        public Page OpenRootPage()
        {
            try
            {
                if (UseCache)
                {
                    Logger.Instance.Info("This ROOT page use cache");
                }
                else
                {
                    //Dispose the page before create a new instance
                    DisposeRootPage();
                }

                // A kept page reaches this point only when UseCache is true; the hook and the
                // creation then run only once.
                if (!IsRootPageCreated)
                {
                    //Before open ROOT page
                    if (OnBeforeOpenRootPage != null)
                    {
                        Logger.Instance.Info($"Found Action() OnBeforeOpenRootPage of ROOT page: invoke");
                        OnBeforeOpenRootPage(AppOptions);
                    }

                    //Lock the page open if external module
                    var iExternalModule = this as ILockRootPageOpen;
                    // Returning null here means the caller gets no page, even though the
                    // before-open hook has already run.
                    if (iExternalModule != null && iExternalModule.LockRootPageOpen)
                    {
                        Logger.Instance.Info($"Open external module, stop action");
                        return null;
                    }

                    //Open page from config
                    if (RootType != null)
                    {
                        // NoShowPage is a marker type: the module opens without any page.
                        if (RootType == typeof(NoShowPage))
                        {
                            Logger.Instance.Info($"Open module with NoShowPage, stop action");
                            return null;
                        }
                        RootPage = AppModuleSupport.Instance.OpenPageFromType(RootType, this, AppOptions);
                    }
                }

                // Covers a null RootType or a null result, using a Dummy page that names the
                // module class.
                if (RootPage == null)
                {
                    //If null replace with dummy page
                    RootPage = new Dummy($"Root page not defined in AppModule '{GetType().Name.ToString()}'");
                }
            }
            catch (Exception ex)
            {
                var moduleName = GetType().Name.ToString();
                var param = new Dictionary<String, String>();
                param["module"] = moduleName;
                // Each call in the chain runs only when the one before it returned a non-null
                // value.
                Logger.Instance?.Error($"Error loding AppModule '{moduleName}' root page", ex, false)
                    ?.TrackError($"Error loding AppModule", ex, param)
                    ?.TrackAnalyticsError($"Error loding AppModule", ex, param);
                // The Dummy page shows the exception message after a line break.
                RootPage = new Dummy($"Error loading AppModule {moduleName}{(ex!=null?":\n "+ex.Message:"")}");
            }

            NavigationPage.SetBackButtonTitle(RootPage, "");
            Logger.Instance.Info($"Navigate using page '{RootPage.ToString()}' as ROOT page");

            //Execute action open
            if (OnAfterRootPageOpened != null)
            {
                Logger.Instance.Info($"Found Action() OnAfterRootPageOpened of ROOT page: invoke");
                OnAfterRootPageOpened(AppOptions, RootPage);
            }
            // OnOpenAsync is started on its own task and not awaited, so the page is returned
            // before it finishes.
            if (RootPage is IServiceRootPage rootServicePage)
            {
                Logger.Instance.Info($"Execute OnOpenAsync method of ROOT page");
                Task task = new Task(() =>
                {
                    rootServicePage.OnOpenAsync(AppOptions, this);
                });
                task.Start();
            }
            return RootPage;
        }

        /// <summary>
        /// Only drops the reference, so the next OpenRootPage builds a new page.
        /// </summary>
        public void DisposeRootPage()
        {
            if (this.IsRootPageCreated)
            {
                Logger.Instance.Info($"Dispose ROOT page '{RootPage.ToString()}'");
                this.RootPage = null;
            }
        }
    }
}
