/*
 * Backs the change-password page: it holds the three password fields for binding, checks that the
 * two new-password entries agree, and hands itself to the authentication service for the actual
 * change. The command runs ExecuteCommand, which schedules ExecuteCommandCompleted through
 * AppEngine.BeginAsyncAction. That method does the local check and then calls
 * ExecuteChangePasswordAsync with the home menu module's name. Any message the service sends back
 * is shown in an alert titled like the page.
 */
using Acr.UserDialogs;
using MobileFramework.Engine;
using MobileFramework.Engine.Authentication;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Localization;
using Module.Auth;
using Module.Main;
using Xamarin.Forms;

namespace Module.Core.Password
{
    public class ChangePasswordViewModel : ContentPageViewModelBase<ChangePasswordPage>, IWithChangePasswordViewModel
    {
        public ChangePasswordViewModel(ChangePasswordPage page)
            : base(page)
        {
            // Captured once at construction and null when no user is logged in; in that case
            // Username falls back to the service's UserName and IdentityKey returns 0.
            this.UserInfo = this.appEngine.AuthService.UserInfo;
        }

        public readonly UserInfoStandard UserInfo;

        /// <summary>
        /// Without user info (the forced change opened over the login view) it is the user who
        /// just tried to log in.
        /// </summary>
        public string Username
        {
            get
            {
                return this.UserInfo?.UserName ?? this.appEngine.AuthService.UserName;
            }
        }

        public int IdentityKey
        {
            get
            {
                return this.UserInfo?.IdentityKey ?? 0;
            }
        }

        private string _oldPassword;
        public string OldPassword
        {
            get
            {
                return this._oldPassword;
            }
            set
            {
                this._oldPassword = value;
                // Each setter raises a change notification with the property's own name so bound
                // entries stay in sync; a mistyped name would leave the binding stale.
                this.OnPropertyChanged("OldPassword");
            }
        }

        private string _newPassword2;
        public string NewPassword2
        {
            get
            {
                return this._newPassword2;
            }
            set
            {
                this._newPassword2 = value;
                this.OnPropertyChanged("NewPassword2");
            }
        }

        string _newPassword;
        public string NewPassword
        {
            get
            {
                return this._newPassword;
            }
            set
            {
                this._newPassword = value;
                this.OnPropertyChanged("NewPassword");
            }
        }





        Command _EseguiCommand;
        public Command EseguiCommand
        {
            get
            {
                // Created on first access and then reused, so bindings always get the same command
                // instance.
                return this._EseguiCommand ?? (this._EseguiCommand = new Command(() =>
                {
                    ExecuteCommand();
                }));
            }
        }

        void ExecuteCommand()
        {
            AppEngine.BeginAsyncAction(ExecuteCommandCompleted);
        }

        void ExecuteCommandCompleted()
        {
            // Controllo congruenza passwords

            if (!string.IsNullOrWhiteSpace(NewPassword)
                  && !string.IsNullOrWhiteSpace(NewPassword2)
                  && NewPassword2 != NewPassword)
            {
                UserDialogs.Instance.Alert(new AlertConfig()
                        .SetTitle(this.page.Title)
                        .SetMessage(I18n.Translate("MESSAGE_PASSWORD_DIFFERENTI"))
                        .SetOkText(I18n.Translate("BUTTON_CLOSE"))
                        .SetAction(() =>
                        {
                        })
                    );
                // Returning here keeps a mismatched pair from ever reaching the service.
                return;
            }

            // LoggedMenuService.NAME is passed as the home module's identifier; the lambda turns
            // any message from the service into an alert whose only button closes it.
            this.appEngine.AuthService.ExecuteChangePasswordAsync(this, LoggedMenuService.NAME, (message) =>
            {
                UserDialogs.Instance.Alert(new AlertConfig()
                    .SetTitle(this.page.Title)
                    .SetMessage(message)
                    .SetOkText(I18n.Translate("BUTTON_CLOSE"))
                    .SetAction(() =>
                    {
                    })
                );
            });

        }


        void authorHandler(string message)
        {
            UserDialogs.Instance.Alert(new AlertConfig()
                    .SetTitle(this.page.Title)
                    .SetMessage(message)
                    .SetOkText(I18n.Translate("BUTTON_CLOSE"))
                    .SetAction(() =>
                    {
                        })
                );
        }

    }
}
