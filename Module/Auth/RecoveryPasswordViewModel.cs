/*
 * A view model for a password recovery page. It holds the username and email that the page binds
 * to. When its command runs, it posts both values as a JSON body to the server's recovery endpoint
 * while a loading dialog is shown. On a valid result it navigates back; otherwise it logs the
 * status code and shows the server's message.
 */
using MobileFramework.Forms.ViewModel;
using Xamarin.Forms;
using Module.Main;
using MobileFramework.Engine.Helper;
using Xamarin.Forms.Xaml;
using MobileFramework.Engine;
using MobileFramework.Http.Output.DTO;
using static MobileFramework.Config.StaticConfig;
using Newtonsoft.Json.Linq;
using MobileFramework.Http;

namespace Module.Auth
{
    public class RecoveryPasswordViewModel : ContentPageViewModelBase<RecoveryPasswordPage>
    {
		public RecoveryPasswordViewModel(RecoveryPasswordPage page) : base(page)
		{
		
		}

		private string _username;
		private string _email;
		/// <summary>
		/// Created on the first read of EseguiCommand and then reused, so every binding gets the
		/// same Command instance.
		/// </summary>
		private Command _EseguiCommand;

		public string Username
		{
			get
			{
				return _username;
			}

			set
			{
				_username = value;
				// The string passed to OnPropertyChanged must match the property name, or bound
				// controls will not refresh.
				OnPropertyChanged("Username");
			}
		}

		public string Email
		{
			get
			{
				return _email;
			}

			set
			{
				_email = value;
				OnPropertyChanged("Email");
			}
		}

		public Command EseguiCommand => _EseguiCommand ?? (_EseguiCommand = new Command(() =>
        {
            _executeEsegui();
        }));

        void _executeEsegui()
        {
            _executeRecoveryPassword(page, LoggedMenuService.NAME);
        }

        void _executeRecoveryPassword(RecoveryPasswordPage recoveryPasswordPage, string landingAppModuleName)
        {
            AppEngine.BeginAsyncAction(() =>
            {
                HttpRestRequest<EmptyOutputDTO> request = appEngine.HttpRequest<EmptyOutputDTO>(ConfigData.Server.BuildUrl("Authorize.RecoveryPassword", null));

                // Username and Email are read when the command runs, so the body carries whatever
                // the bindings last wrote.
                JObject json = new JObject();
                json.Add("username", Username);
                json.Add("email", Email);

                DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(json, (result) =>
                {
                    // The callback is marshalled to the main thread so that the navigation and the
                    // MessageLabel update run there.
                    AppEngine.BeginInvokeOnMainThread(() =>
                    {
                        if (result.IsValid)
                        {
                            Logger.Instance.Info("Recovery password success!");

                            appEngine.Navigation.GoBack(false);
                        }
                        else
                        {
                            Logger.Instance.Error("Error in recovery password: StatusCode ='" + result.StatusCode + "'", false);

                            // On failure the user stays on the page and sees the server's message.
                            MessageLabel = result.Message;
                        }
                    });
                }));
            });

        }
    }
}
