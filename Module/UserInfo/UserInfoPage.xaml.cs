/*
 * Shows the signed-in user's profile and lets them change email, phone number and three privacy
 * flags, then posts the change to the server. UserInfoService registers the page type under NAME,
 * and its starter reads agent, office and customer flags from the auth service's user info. The
 * page constructor passes the service's password option to the view model, and OnOpenAsync loads
 * codes and privacy flags from the current user info. The view model checks input, asks for
 * confirmation, posts the request, and on success updates the local user info, reloads it and
 * resets the edit state.
 */
namespace Module.UserInfo
{
	using MobileFramework.Forms;
	using MobileFramework.Forms.ViewModel;
	using MobileFramework.Engine.Module;
	using Xamarin.Forms;
	using MobileFramework.Engine.Authentication;
	using MobileFramework.Localization;
	using System;
	using Xamarin.Forms.Xaml;
	using Acr.UserDialogs;
	using MobileFramework.Engine.Utility;
	using Module.Common.Data.Anagrafiche;
	using MobileFramework.Http;
	using static MobileFramework.Config.StaticConfig;
	using Module.Common.Data.Download;
	using MobileFramework.Http.Output.DTO;
	using Module.Data;
	using MobileFramework.Engine;

	public partial class UserInfoPage : ContentPageEngine, IServiceRootPage
	{
		private readonly UserInfoViewModel vm;
		private readonly UserInfoService Service;

		public UserInfoPage( UserInfoService service)
		{
			Service = service;
			InitializeComponent();
			// The view model holds a reference to this page, so dialogs can use its Title; all
			// bindings in the XAML resolve against vm.
			BindingContext = vm = new UserInfoViewModel( this);
			// Decides whether the password field is shown, and whether the save command requires a
			// non-blank password.
			vm.IsPasswordVisible = service.CheckPasswordToSave;
			MobileFramework.Config.StaticDesigner.Support.ButtonDesigner.ApplyDefault( buttonAggiorna);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}
		
		/// <summary>
		/// Reads the auth service's user info each time the module opens, so the values shown
		/// follow the current session rather than the values at construction.
		/// </summary>
		public void OnOpenAsync( AppModuleOptions options, IAppModule service)
		{
			UserInfoStandard info = appEngine.AuthService.UserInfo;
			vm.UserInfo = info;
			vm.IsCustomerVisible = Service.CustomerMode;
			vm.AdminMode = Service.AdminMode;
			// Get falls back to "" when the key is missing, so an absent customer or agent code
			// shows as empty instead of null.
			vm.CustomerCode = info.Get( CustomUserInfo.CustomerCode.ToString(), "");
			vm.AgentCode = info.Get(CustomUserInfo.AgentCode.ToString(), "");

			// Clears typed email and password input, so a reopened page does not keep half-entered
			// values.
			vm.Email = "";
			vm.EmailConferma = "";
			vm.Password = "";

			// These stored flags are also the baseline that ChangeEnabled compares against, so
			// vm.UserInfo must already be set, as it is above.
			vm.IsPrivacy1 = info.GetBool( CustomUserInfo.Privacy1.ToString());
			vm.IsPrivacy2 = info.GetBool( CustomUserInfo.Privacy2.ToString());
			vm.IsPrivacy3 = info.GetBool( CustomUserInfo.Privacy3.ToString());
		}

		/// <summary>
		/// The tap gesture's Parameter must be a string holding a number; a non-string parameter
		/// makes the cast throw, and non-numeric text or a value outside -32768..32767 makes
		/// Convert.ToInt16 throw.
		/// </summary>
		public void ApriDocumento( object sender, EventArgs parameters)
		{
			// legge il numero del documento del tipo tappato
			Int16 num = Convert.ToInt16((string)((TappedEventArgs)parameters).Parameter);
			vm.DownloadDocumento( num);
		}



	}


    public class UserInfoViewModel : ContentPageViewModelBase<UserInfoPage>
    {
        public UserInfoViewModel(UserInfoPage page) : base(page)
        {
			authService = appEngine.AuthService;
		}

		public readonly AuthService authService;

		#region binding data
		bool _checkPasswordToSave;
		public bool IsPasswordVisible
		{
			get
			{
				return _checkPasswordToSave;
			}
			set
			{
				_checkPasswordToSave = value;
				OnPropertyChanged("IsPasswordVisible");
			}
		}

		string _password;
		public string Password
		{
			get
			{
				return _password;
			}
			set
			{
				_password = value;
				OnPropertyChanged("Password");
			}
		}

		UserInfoStandard _userInfo;
		public UserInfoStandard UserInfo
		{
			get
			{
				return _userInfo;
			}
			set
			{
				_userInfo = value;
				OnPropertyChanged("UserInfo");
			}
		}

		string _customerCode;
		public string CustomerCode
		{
			get
			{
				return _customerCode;
			}
			set
			{
				_customerCode = value;
				OnPropertyChanged("CustomerCode");
			}
		}

		bool _visibleCustomer;
		public bool IsCustomerVisible
		{
			get
			{
				return _visibleCustomer;
			}
			set
			{
				_visibleCustomer = value;
				OnPropertyChanged("IsCustomerVisible");
			}
		}
		
		/// <summary>
		/// Also raises ChangeEnabled, so a control bound to it is re-evaluated when editing is
		/// toggled.
		/// </summary>
		bool _changeEmail;
		public bool ChangeEmail
		{
			get
			{
				return _changeEmail;
			}
			set
			{
				_changeEmail = value;
				OnPropertyChanged("ChangeEmail");
				OnPropertyChanged("ChangeEnabled");
			}
		}

		string _email;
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

		string _emailConferma;
		public string EmailConferma
		{
			get
			{
				return _emailConferma;
			}
			set
			{
				_emailConferma = value;
				OnPropertyChanged("EmailConferma");
			}
		}
		
		bool _changePhoneNumber;
		public bool ChangePhoneNumber
		{
			get
			{
				return _changePhoneNumber;
			}
			set
			{
				_changePhoneNumber = value;
				OnPropertyChanged("ChangePhoneNumber");
				OnPropertyChanged("ChangeEnabled");
			}
		}

		string _phoneNumber;
		public string PhoneNumber
		{
			get
			{
				return _phoneNumber;
			}
			set
			{
				_phoneNumber = value;
				OnPropertyChanged("PhoneNumber");
			}
		}


		bool _adminMode;
		public bool AdminMode
		{
			get
			{
				return _adminMode;
			}
			set
			{
				_adminMode = value;
				OnPropertyChanged("AdminMode");
			}
		}

		bool _officeMode;
		public bool OfficeMode
		{
			get
			{
				return _officeMode;
			}
			set
			{
				_officeMode = value;
				OnPropertyChanged("OfficeMode");
			}
		}

		string _agentCode;
		public string AgentCode
		{
			get
			{
				return _agentCode;
			}
			set
			{
				_agentCode = value;
				OnPropertyChanged("AgentCode");
			}
		}

		/// <summary>
		/// Each privacy setter re-raises ChangeEnabled, because that value depends on all three
		/// flags.
		/// </summary>
		bool _isPrivacy1;
		public bool IsPrivacy1
		{
			get
			{
				return _isPrivacy1;
			}
			set
			{
				_isPrivacy1 = value;
				OnPropertyChanged("IsPrivacy1");
				OnPropertyChanged("ChangeEnabled");
			}
		}

		bool _isPrivacy2;
		public bool IsPrivacy2
		{
			get
			{
				return _isPrivacy2;
			}
			set
			{
				_isPrivacy2 = value;
				OnPropertyChanged("IsPrivacy2");
				OnPropertyChanged("ChangeEnabled");
			}
		}

		bool _isPrivacy3;
		public bool IsPrivacy3
		{
			get
			{
				return _isPrivacy3;
			}
			set
			{
				_isPrivacy3 = value;
				OnPropertyChanged("IsPrivacy3");
				OnPropertyChanged("ChangeEnabled");
			}
		}

		/// <summary>
		/// True when an email or phone edit is toggled; otherwise true only if some privacy flag
		/// differs from the value stored in _userInfo. Example: stored Privacy2 is true and the
		/// user unchecks it, so the second comparison fails and the result is true. With no user
		/// info loaded and no toggle on, it is false.
		/// </summary>
		public bool ChangeEnabled
		{
			get
			{
				bool result = ChangeEmail || ChangePhoneNumber;
				if(_userInfo != null)
				{
					if(result == false)
					{
                       if(IsPrivacy1 == _userInfo.GetBool(CustomUserInfo.Privacy1.ToString()))
						{
							if (IsPrivacy2 == _userInfo.GetBool(CustomUserInfo.Privacy2.ToString()))
							{
								if (IsPrivacy3 == _userInfo.GetBool(CustomUserInfo.Privacy3.ToString()))
								{
									result = false;
								}
								else
								{
									result = true;
								}
							}
							else
							{ 
								result = true;
							}
						}
						else
						{
							result = true;
						}
					}
				}
				return result;
			}
		}

		#endregion binding data

		#region command

        Command _updatDataCommand;
        /// <summary>
        /// Created on first access and then reused, so every binding gets the same command
        /// instance.
        /// </summary>
        public Command UpdateDataCommand
        {
            get
            {
                if (_updatDataCommand == null)
                {
                    _updatDataCommand = new Command(() => _executeUpdatData());
                }

                return _updatDataCommand;
            }
        }


        private void _executeUpdatData()
        {
            // Checks run in order (email, phone, password); the first failure sets MessageLabel
            // and returns before any confirmation is shown.
            AppEngine.BeginAsyncAction(() =>
            {
                MessageLabel = "";

				if (ChangeEmail == true)
				{
					if (string.IsNullOrWhiteSpace(Email) || string.IsNullOrWhiteSpace(EmailConferma))
					{
						MessageLabel = I18n.Translate("UserInfo_MESSAGE_EMAIL_NO_VALIDE");
						return;
					}
					else
					{
						if (Email != EmailConferma)
						{
							MessageLabel = I18n.Translate("UserInfo_MESSAGE_EMAIL_DIFFERENTI");
							return;
						}
					}
				}

				if (ChangePhoneNumber == true)
				{
					if (string.IsNullOrWhiteSpace(PhoneNumber))
					{
						MessageLabel = I18n.Translate("UserInfo_MESSAGE_PHONE_NUMBER_MANDATORY");
						return;
					}
				}


				if(IsPasswordVisible == true)
				{
					if(string.IsNullOrWhiteSpace(Password))
					{
						MessageLabel = I18n.Translate("UserInfo_MESSAGE_PASSWORD_MANDATORY");
						return;
					}
				}

				// Saving happens only if the user confirms; cancel leaves all input as it was.
				UserDialogs.Instance.Confirm(
					new ConfirmConfig()
					.SetTitle(page.Title)
					.SetMessage(I18n.Translate("UserInfo_TEXT_SALVATAGGIO"))
					.SetOkText(I18n.Translate("BUTTON_CONFERMA"))
					.SetCancelText(I18n.Translate("BUTTON_ANNULLA"))
					.SetAction(r =>
					{
						if (r == true)
						{
							Salvataggio();
						}
					}));
			});
        }

		void Salvataggio()
		{
			MessageLabel = "";
			// Email and phone stay unset unless their edit is toggled; the privacy flags and
			// Password are always sent, and Password may be empty when the field is hidden.
			CambiaInfoUtenteJsonRequest request = new CambiaInfoUtenteJsonRequest();
			if (ChangeEmail == true)
			{
				request.NewEmail = Email;
			}
			if (ChangePhoneNumber == true)
			{
				request.NewTelefono = PhoneNumber;
			}
			request.Privacy1 = IsPrivacy1;
			request.Privacy2 = IsPrivacy2;
			request.Privacy3 = IsPrivacy3;
			request.Password = Password;

			// The endpoint URL is built from the server config by key, and the reply carries no
			// payload, only validity and a message.
			appEngine.HttpRequest<EmptyOutputDTO>(ConfigData.Server.BuildUrl("Auth.CambiaInfoUtente"))
				.DoPostAsync( request, result =>
				{
					if(result.IsValid == true)
					{
						Logger.Instance.Info("User info changed with succes!");

						// Updates the local copy and clears the inputs; setting ChangeEmail to
						// false also re-raises ChangeEnabled.
						if(ChangeEmail == true)
						{
							UserInfo.Email = Email;
							Email = "";
							EmailConferma = "";
							ChangeEmail = false;
						}


						if(ChangePhoneNumber == true)
						{
							UserInfo.Phone = PhoneNumber;

							PhoneNumber = "";
							ChangePhoneNumber = false;
						}
						UserInfo.Update( CustomUserInfo.Privacy1.ToString(), IsPrivacy1);
						UserInfo.Update( CustomUserInfo.Privacy2.ToString(), IsPrivacy2);
						UserInfo.Update( CustomUserInfo.Privacy3.ToString(), IsPrivacy3);
						// The stored privacy flags now match the checkboxes, so ChangeEnabled is
						// raised again to let bound controls see the new baseline.
						OnPropertyChanged( "ChangeEnabled");
						
						// Reloads synchronously, then swaps in the fresh object, which becomes the
						// new baseline for the ChangeEnabled comparison.
						authService.LoadUserInfoSync( false);
						UserInfo = authService.UserInfo;

						UserDialogs.Instance.Alert( 
							new AlertConfig()
							.SetTitle( page.Title)
							.SetMessage( I18n.Translate( "UserInfo_TEXT_DATI_AGGIORNATI_OK"))
							.SetOkText( I18n.Translate( "BUTTON_CHIUDI")));
					}
					else
					{
						// On failure the server's message is shown, and toggles and inputs are
						// kept so the user can retry.
						UserDialogs.Instance.Alert( 
							new AlertConfig()
							.SetTitle( page.Title)
							.SetMessage( result.Message));
					}
				});
		}

		/// <summary>
		/// Only document number 3 has a known type; any other number asks for the type
		/// "sconosciuto". The error message is built beforehand; DocumentGeneric calls the
		/// callback only when the download fails.
		/// </summary>
		internal void DownloadDocumento(int numero)
		{
			string message = I18n.Translate("TEXT_ERRORE_DOCUMENTO");
			string tipo = null;
			if (numero == 3)
			{
				// For document 3 the error message also names the privacy link, and the type is a
				// translated string, so it follows the current language.
				message = I18n.Translate("TEXT_ERRORE_DOCUMENTO") + ": " + I18n.Translate("Registration_LINK_PRIVACY");
				tipo = I18n.Translate("Registration_DOC3");
			}
			else
			{
				message = I18n.Translate("TEXT_ERRORE_DOCUMENTO");
				tipo = "sconosciuto";
			}

			// scarica il documento
			DocumentGeneric.Instance.DownloadAndOpenAsync(tipo, result =>
			{
				UserDialogs.Instance.Alert(
					new AlertConfig()
					.SetTitle(page.Title)
					.SetMessage( message)
					.SetOkText(I18n.Translate("BUTTON_CHIUDI")));
			});

		}
		#endregion
	}

    public class UserInfoService : AppModuleBase
    {
        public static readonly string NAME = "app-userInfo";

		/// <summary>
		/// Defaults to false; when true the page shows the password field and requires it before
		/// saving.
		/// </summary>
		public readonly bool CheckPasswordToSave;
		public UserInfoService( bool checkPasswordToSave = false) : base( typeof( UserInfoPage), NAME)
        {
			CheckPasswordToSave = checkPasswordToSave;
			// aggrega la localizzazione per l'account
			SetupModuleStarter = new AppModuleStarter( typeof( Module.Resources.Localization))
			{
				Initialize = list =>
				{
					// Read from the current user info when the module starter initializes;
					// AdminMode reflects the agent flag.
					AdminMode = appEngine.AuthService.UserInfo.GetBool( CustomUserInfo.AgentMode.ToString());
					OfficeMode = appEngine.AuthService.UserInfo.GetBool( CustomUserInfo.OfficeMode.ToString());
					CustomerMode = appEngine.AuthService.UserInfo.GetBool( CustomUserInfo.CustomerMode.ToString());
				}
			};
		}


		/// <summary>
		/// Private setters: only the starter's Initialize assigns these, so they stay false until
		/// it has run.
		/// </summary>
		public bool AdminMode { get; private set; }
		public bool OfficeMode { get; private set; }
		public bool CustomerMode { get; private set; }
	}
}
