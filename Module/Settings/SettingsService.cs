/*
 * Registers the settings module, whose behaviour differs only on iOS. There the open hook calls
 * LocalizationSettings on the global ILaunchHelper instance, and LockRootPageOpen reports true. On
 * other platforms the hook does nothing and the lock is false.
 */
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Utility;
using MobileFramework.OnPlatform;
using Module.Resources;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Module.Settings
{
    public class SettingsService : AppModuleBase, ILockRootPageOpen
    {
        public static readonly string NAME = "sys-settings";

        public SettingsService()
            : base(typeof(SettingsPage), NAME)
        {
            SetupModuleStarter = new AppModuleStarter(typeof(Localization))
            {
                Initialize = (IList<System.Action<ActionChainController>> list) =>
                {
                }
            };
            this.OnBeforeOpenRootPage = (o) =>
            {
                if (Device.RuntimePlatform.Equals(Device.iOS))
                {
                    DependencyService.Get<ILaunchHelper>(DependencyFetchTarget.GlobalInstance).LocalizationSettings();
                }
            };
        }

        public bool LockRootPageOpen
        {
            get
            {
                return Device.RuntimePlatform.Equals(Device.iOS);
            }
            // Writes are ignored; the value comes only from the current platform.
            set { }
        }
    }
}
