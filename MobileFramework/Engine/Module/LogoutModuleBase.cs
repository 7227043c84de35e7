/*
 * Logout module with no page: OpenRootPage always returns null, IsRootPageCreated is always true
 * and DisposeRootPage does nothing. DoLogout asks the subclass through BeforeLogout and starts the
 * AuthService logout when that returns true or when force is set.
 */
using MobileFramework.Config.Module;
using MobileFramework.Engine.Picture;
using MobileFramework.Forms.StandardPage;
using System;
using System.Reflection;
using Xamarin.Forms;

namespace MobileFramework.Engine.Module
{
    public abstract class LogoutModuleBase : ILogoutModule
    {
        public static readonly String NAME = "sys-logout";
        private AppModuleConfig _moduleConfig;

        public bool IsRootPageCreated => true;
        public string Name => NAME;
        public AppModuleOptions AppOptions { get; set; }
        public AppModuleConfig GetModuleConfig(string dafaultNamespace)
        {
            if (_moduleConfig == null)
            {
                // Built on the first call only; later calls ignore the namespace.
                _moduleConfig = AppModuleConfig.GetInstance(GetType().GetTypeInfo().Assembly, dafaultNamespace, Name);
            }
            return _moduleConfig;
        }

        public IPicture Picture { get; set; }
        public void DisposeRootPage() {}
        public bool ForceNavigationIfMainPage { get; set; }
        public Action<object> BeforeOpenRootPage { get; set; }
        public AppModuleStarter SetupModuleStarter { get; set; }
        public LogoutModuleBase() : base() { }
        public void DoLogout( Boolean force = false)
        {
            // The non-short-circuit | below always runs BeforeLogout, even when force is set;
            // ExecuteLogoutAsync is started but not awaited.
            Logger.Instance.Info($"Do logout");
            //BeforeLogout invoke
            if (BeforeLogout() | force)
            {
                AppEngine.Instance.AuthService.ExecuteLogoutAsync();
            }
            else
            {
                Logger.Instance.Info($"Application logout aborted by application code");
            }
        }

        public Page OpenRootPage()
        {
            return null;
        }

        public abstract bool BeforeLogout();
    }
}
