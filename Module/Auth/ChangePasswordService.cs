/*
 * Registers the change-password module and decides, at initialization, whether the current user
 * may change the password here. Initialize reads a boolean from the logged user's info into
 * ChangeNotPossible. Both the open hook and LockRootPageOpen then read that flag, so Initialize
 * has to run before either of them for the flag to mean anything. The success callback is only
 * stored here for other code to fetch.
 */
using Acr.UserDialogs;
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Utility;
using MobileFramework.Localization;
using MobileFramework.OnPlatform;
using Module.Common.Data.Anagrafiche;
using Module.Resources;
using System.Collections.Generic;
using Xamarin.Forms;
namespace Module.Auth
{

    public class ChangePasswordService : AppModuleBase, IChangePasswordModule, ILockRootPageOpen
    {
        public static readonly string NAME = "app-changePassword";

        System.Action action;

        public bool ChangeNotPossible { get; private set; }

        #region CTOR

        public ChangePasswordService()
            : base(typeof(ChangePasswordPage), NAME)
        {

            SetupModuleStarter = new AppModuleStarter(typeof(Localization))
            {
                Initialize = (IList<System.Action<ActionChainController>> module) =>
                {
                    // With no user info the flag is cleared, so nothing blocks the page; with user
                    // info a missing key reads as false, which makes ChangeNotPossible true.
                    if (this.appEngine.AuthService.UserInfo != null)
                    {
                        var allowChange = this.appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.ALLOW_RESET_PASSWORD_MOBILE_FRAMEWORK_MODIFY.ToString(), false);
                        ChangeNotPossible = !allowChange;
                    }
                    else
                    {
                        ChangeNotPossible = false;
                    }

                }
            };
            this.OnBeforeOpenRootPage = (options) =>
            {

                if (ChangeNotPossible)
                {
                    UserDialogs.Instance.Alert(new AlertConfig()
                            .SetTitle(I18n.Translate("TITLE_CHANGE_PASSWORD"))
                            .SetMessage(I18n.Translate("ChangePassword_MESSAGE_USE_RS3_PANEL")));
                }

            };
        }

        #endregion


        public bool LockRootPageOpen
        {
            get
            {
                return ChangeNotPossible;
            }
            // Writes are ignored, so the value always mirrors ChangeNotPossible.
            set { }
        }

        public System.Action CompleteWithSuccessAction
        {
            get
            {
                // Null until SetCompleteWithSuccessAction is called.
                return action;
            }
        }

        public void SetCompleteWithSuccessAction(System.Action action)
        {
            this.action = action;
        }
    }
}
