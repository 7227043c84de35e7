/*
 * Registers the password-recovery page as an app module under NAME, with a starter tied to the
 * module's localization resources and an empty initializer. Before the root page opens, it shows a
 * translated alert saying the function is not available. The LockRootPageOpen getter always
 * returns true.
 */
using Acr.UserDialogs;
using MobileFramework.Engine.Module;
using MobileFramework.Localization;

namespace Module.Auth
{
    public class RecoveryPasswordService : AppModuleBase, ILockRootPageOpen
    {
        public static readonly string NAME = "app-recoveryPassword";

        public RecoveryPasswordService()
            :base(typeof(RecoveryPasswordPage), NAME)
        {
            SetupModuleStarter = new AppModuleStarter(typeof(Module.Resources.Localization))
            {
                Initialize = list =>
                {
                    
                }
            };
           OnBeforeOpenRootPage = options =>
            {
                UserDialogs.Instance.Alert(new AlertConfig()
                        .SetTitle(I18n.Translate("TITLE_ALERT"))
                        .SetMessage(I18n.Translate("FUNCTION_NOT_AVAILABLE")));
            };
        }

        public bool LockRootPageOpen { 
            get {
                return true;
            }
            
            set {
                value = true;
            } 
        }
    }
}
