/*
 * Registers the registration module under NAME with RegistrationPage as its root page, with a
 * starter tied to the module's Localization type. The LockRootPageOpen getter always returns true.
 * Before the root page opens, an alert is shown with translated title and message texts.
 */
using System;
using Acr.UserDialogs;
using Module.Resources;
using MobileFramework.Engine.Module;
using MobileFramework.Localization;

namespace Module.UserInfo
{

    public class RegistrationService : AppModuleBase, ILockRootPageOpen
    {
        public static readonly string NAME = "app-registration";

        public bool LockRootPageOpen { get => true; set { value = true; } }

        public RegistrationService() : base(typeof(RegistrationPage), NAME)
        {
            SetupModuleStarter = new AppModuleStarter(typeof(Localization))
            {
                Initialize = delegate (System.Collections.Generic.IList<System.Action<MobileFramework.Engine.Utility.ActionChainController>> list)
                {
                }
            };
            
           
            
            OnBeforeOpenRootPage = delegate (AppModuleOptions options)
            {
                UserDialogs.Instance.Alert(new AlertConfig().SetTitle(I18n.Translate("TITLE_ALERT")).SetMessage(I18n.Translate("FUNCTION_NOT_AVAILABLE")));
            };
           
        }
        
	}
}
