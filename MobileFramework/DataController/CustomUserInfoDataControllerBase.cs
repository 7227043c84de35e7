/*
 * Base for loading custom user data. LoaderAction reads AuthService.UserInfo each time the action
 * runs and hands it to the subclass's LoaderActionSync. OnChangeUsername completes immediately and
 * Flush does nothing, so both serve as common hooks. UpdateStandardUserInfo(object) forwards a
 * response to the abstract overload together with the current user info.
 */
using MobileFramework.Engine;
using MobileFramework.Engine.Utility;
using System;
using Xamarin.Forms;

namespace MobileFramework.DataController {
    public abstract class CustomUserInfoDataControllerBase {
        protected abstract Action<ActionChainController, Engine.Authentication.UserInfoStandard> LoaderActionSync { get; }

        public Action<ActionChainController> LoaderAction => new Action<ActionChainController>(controller => {
            LoaderActionSync.Invoke(controller, AppEngine.Instance.AuthService.UserInfo);
        });

        public Action<MobileFramework.Engine.Utility.ActionChainController> OnChangeUsername => new Action<MobileFramework.Engine.Utility.ActionChainController>(controller => {
            // Idle
            controller.ActionCompleted();
        });

        public void Flush() {
            // Idle, but it allows to have a common callback for data flushing
        }

        public void UpdateStandardUserInfo(object response) {
            UpdateStandardUserInfo(AppEngine.Instance.AuthService.UserInfo, response);
        }

        public abstract void UpdateStandardUserInfo(Engine.Authentication.UserInfoStandard userInfo, object response);
    }
}
