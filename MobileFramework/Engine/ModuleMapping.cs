/*
 * Keeps the app's modules in a dictionary keyed by lower-cased name. The login, logout,
 * change-password and root modules are registered through the nested Setup helper and stored both
 * in the map and in their own properties. Lookups through GetModule and the root getters do not
 * return null when nothing is found. Instead they log an error with a debug dialog and hand back a
 * DummyService.
 */
namespace MobileFramework.Engine
{
    using MobileFramework.Engine.Module;
    using MobileFramework.Engine.Picture;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Classe di utilità, mantiene la mappatura tra alias e GoToPageArguments
    /// </summary>
    public class ModuleMapping
    {
        /// <summary>
        /// AddService stores keys in lower case and GetModule lowers its query, so names match
        /// case-insensitively.
        /// </summary>
        public readonly Dictionary<string, IAppModule> Map = new Dictionary<string, IAppModule>();
        public readonly ModuleMandatory Setup;
        public IChangePasswordModule ChangePasswordModule { get; private set; }
        public ILogoutModule LogoutModule { get; private set; }
        public IAppModule LoginModule { get; private set; }
       
        private IAppModule _rootAnonymousModule;
        private IAppModule _rootLoggedModule;
        

        public int Count
        {
            get { return Map.Count; }
        }

        
        public bool IsEmpty
        {
            get { return Map.Count == 0; }
        }

        /// <summary>
        /// The first read without a registered module creates and caches a DummyService, so the
        /// error and dialog appear once unless the setter later stores null.
        /// </summary>
        public IAppModule RootAnonymousModule
        {
            get
            {
                if (_rootAnonymousModule==null)
                {
                    Logger.Instance.Error("RootAnonymousModule not defined, redirect to Dummy", true);
                    var options = new AppModuleOptions(){ Custom="RootAnonymousModule not defined!"};
                    _rootAnonymousModule = new DummyService("RootAnonymousModule", options );                    
                }

                return _rootAnonymousModule;
            }
            set { _rootAnonymousModule = value; }
        }

        public IAppModule RootLoggedModule
        {
            get
            {
                if (_rootLoggedModule==null)
                {
                    Logger.Instance.Error("RootLoggedModule not defined, redirect to Dummy", true);
                    var options = new AppModuleOptions() { Custom = "RootLoggedModule not defined!" };
                    _rootLoggedModule = new DummyService("RootLoggedModule", options);
                }

                return _rootLoggedModule;
            }
            set { _rootLoggedModule = value; }
        }

        public class ModuleMandatory
        {
            private ModuleMapping moduleMapping;

            public ModuleMandatory(ModuleMapping moduleMapping)
            {
                this.moduleMapping = moduleMapping;
            }

            /// <summary>
            /// Every Setup method registers through AddService, so if the name is already mapped,
            /// the earlier instance is the one stored in the property.
            /// </summary>
            public void AddLoginService(IAppModule module, IPicture defaultPicture = null)
            {
                moduleMapping.LoginModule = moduleMapping.AddService(module, defaultPicture);
            }

            public void AddLogoutService(ILogoutModule module, IPicture defaultPicture = null)
            {
                moduleMapping.LogoutModule = (ILogoutModule)moduleMapping.AddService(module, defaultPicture);
            }

            public void AddRootAnonymousService(IAppModule module, IPicture defaultPicture = null)
            {
                moduleMapping.RootAnonymousModule = moduleMapping.AddService(module, defaultPicture);
            }

            public void AddRootLoggedService(IAppModule module, IPicture defaultPicture = null)
            {
                moduleMapping.RootLoggedModule = moduleMapping.AddService(module, defaultPicture);
            }

            public void AddChangePasswordService(IChangePasswordModule module, IPicture defaultPicture = null)
            {
                moduleMapping.ChangePasswordModule = (IChangePasswordModule)moduleMapping.AddService(module, defaultPicture);
            }
        }

        internal ModuleMapping()
        {
            Setup = new ModuleMandatory(this);
        }

        /// <summary>
        /// The first registration under a name wins: a later module named "Home" after "home" is
        /// ignored, and the earlier instance is returned with its picture untouched. A blank name
        /// falls back to module.Name.
        /// </summary>
        public IAppModule AddService(IAppModule module, IPicture defaultPicture = null, string name = null)
        {
            if (string.IsNullOrWhiteSpace(name))
                name = module.Name;
            name = name.ToLower();

            IAppModule old;
            Map.TryGetValue(name, out old);
            if (old != null)
                return old;

            // Picture is overwritten even when defaultPicture is null, which clears any picture
            // already set on the module.
            module.Picture = defaultPicture;
            Map.Add(name, module);

            return module;
        }

        /// <summary>
        /// A blank name becomes "&lt;null&gt;" so the lookup and messages have text. A miss builds
        /// a new DummyService on every call without caching it, so each miss logs and shows the
        /// debug dialog again.
        /// </summary>
        public IAppModule GetModule(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                name = "<null>";

            IAppModule appModule;
            Map.TryGetValue(name.ToLower(), out appModule);

            if (appModule == null)
            {
                Logger.Instance.Error("AppModule '" + name + "' not found, redirect to Dummy", true);
                var options = new AppModuleOptions() { Custom = "AppModule '" + name + "' not found!" };
                appModule = new DummyService(name, options);
            }

            return appModule;
        }
    }
}
