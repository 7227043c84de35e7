/*
 * View model for a two-step registration. The primary step posts the customer code and privacy
 * flags; if the server answers that a secondary step is needed, the two visibility flags swap and
 * the user enters email twice plus the last invoice amount, which are checked locally before a
 * second post. Either step can end in CompleteWithSuccess, which remembers the customer code as
 * username and returns to the previous page once the alert is dismissed. Each post runs inside
 * AppEngine.BeginAsyncAction behind a loading dialog.
 */
using System;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Engine;
using Xamarin.Forms;
using MobileFramework.Utility;
using Acr.UserDialogs;
using Module.Data;
using static MobileFramework.Config.StaticConfig;
using MobileFramework.Engine.Helper;
using MobileFramework.Localization;
using Module.Common.Data.Download;

namespace Module.UserInfo
{
    public class RegistrationViewModel : ContentPageViewModelBase<RegistrationPage>
    {
        
        /// <summary>
        /// These two flags are always set as a pair in this class (primary true/secondary false on
        /// appearing, the reverse after a primary reply), so only one step is visible.
        /// </summary>
        private bool _isRegistrazioneSecondaria;
        private bool _isRegistrazionePrimaria;
        
        private string _customerCode;
        private string _email;
        private string _emailConferma;
        /// <summary>
        /// Held as raw text from the entry; converted to decimal only when the secondary step is
        /// submitted.
        /// </summary>
        private string _importo;
        
        private Command _registerPrimaryCommand;
        private Command _registerSecondaryCommand;

        private bool _isPrivacy1;
        private bool _isPrivacy2;
        private bool _isPrivacy3;


        /// <summary>
        /// The page is handed to the base class; this.page later supplies the title for success and
        /// failure alerts.
        /// </summary>
        public RegistrationViewModel(RegistrationPage page) : base(page)
        {
        }

        #region Property


        /// <summary>
        /// Every setter here raises PropertyChanged on each assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsRegistrazioneSecondaria
        {
            get => _isRegistrazioneSecondaria;
            set
            {
                _isRegistrazioneSecondaria = value;
                OnPropertyChanged(nameof(IsRegistrazioneSecondaria));
            }
        }
        public bool IsRegistrazionePrimaria
        {
            get => _isRegistrazionePrimaria;
            set
            {
                _isRegistrazionePrimaria = value;
                OnPropertyChanged(nameof(IsRegistrazionePrimaria));
            }
        }


        public string CustomerCode {
            get => _customerCode;
            set
            {
                _customerCode = value;
                OnPropertyChanged(nameof(CustomerCode));
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public string EmailConferma
        {
            get => _emailConferma;
            set
            {
                _emailConferma = value;
                OnPropertyChanged(nameof(EmailConferma));
            }
        }

        public string Importo
        {
            get => _importo;
            set
            {
                _importo = value;
                OnPropertyChanged(nameof(Importo));
            }
        }





        /// <summary>
        /// Created on first access and cached, so bindings always get the same Command instance.
        /// </summary>
        public Command RegisterPrimaryCommand => _registerPrimaryCommand ?? (_registerPrimaryCommand = new Command(() => _executeRegisterPrimary()));

        private void _executeRegisterPrimary()
        {
            // A null, empty or whitespace-only code stops here with an alert, and no request is
            // sent.
            if(String.IsNullOrWhiteSpace(this.CustomerCode)) { 
                UserDialogs.Instance.Alert(new AlertConfig().SetTitle(this.Title).SetMessage(I18n.Translate("Registration_MESSAGE_CUSTOMER_CODE_NO_VALIDO")).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
            }
            else {
                _doPrimaryRegistration();
            }
        }



        public Command RegisterSecondaryCommand => _registerSecondaryCommand ?? (_registerSecondaryCommand = new Command(() => _executeRegisterSecondary()));

        private void _executeRegisterSecondary()
        {
            // No local check of CustomerCode here: the secondary step reuses the code entered in
            // the primary step, which stays set until the page appears again.
            _doSecondaryRegistration(); 
        }

        public bool IsPrivacy1
        {
            get => _isPrivacy1;
            set
            {
                _isPrivacy1 = value;
                OnPropertyChanged(nameof(IsPrivacy1));
            }
        }

        public bool IsPrivacy2
        {
            get => _isPrivacy2;
            set
            {
                _isPrivacy2 = value;
                OnPropertyChanged(nameof(IsPrivacy2));
            }
        }

        public bool IsPrivacy3
        {
            get => _isPrivacy3;
            set
            {
                _isPrivacy3 = value;
                OnPropertyChanged(nameof(IsPrivacy3));
            }
        }
        #endregion

        private void _doPrimaryRegistration()
        {
            AppEngine.BeginAsyncAction(delegate
            {

                

                // Clears any message left by an earlier attempt before the new request.
                MessageLabel = "";

                // The privacy flags are sent as currently bound; unless the user changed them they
                // are true, from the reset in OnAppearing.
                InviaRegistrazioneJsonRequest request = new InviaRegistrazioneJsonRequest { CodiceCliente = this.CustomerCode, Privacy1=this.IsPrivacy1, Privacy2=this.IsPrivacy2, Privacy3=this.IsPrivacy3 };


                var apirequest = appEngine.HttpRequest<InviaRegistrazioneJsonResponse>(ConfigData.Server.BuildUrl("Authorize.InviaRegistrazione"));
                var task = apirequest
                    .DoPostAsync(request, result =>
                    {
                        if (result.IsValid)
                        {

                            // True means the server needs the secondary step, so the screen
                            // switches to it and nothing is saved yet; false finishes registration
                            // at once.
                            if (result.ResponseData.FlagRegistrazioneSecondaria)
                            {
                                this.IsRegistrazionePrimaria = false;
                                this.IsRegistrazioneSecondaria = true;
                            }
                            else {
                                this.CompleteWithSuccess();
                            }
                        }
                        else
                        {

                            // On the primary step a server error is shown as an alert, while the
                            // secondary step writes it to MessageLabel instead.
                            UserDialogs.Instance.Alert(new AlertConfig().SetTitle(this.Title).SetMessage(result.Message).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                        }

                    });

                DialogHelper.Instance.StartTaskWithLoadingDialog(task);
            });
        }

        private void _doSecondaryRegistration()
        {
            AppEngine.BeginAsyncAction(delegate
            {

                // The amount is parsed before the checks, but it is tested last, so an email
                // problem is reported first even when the amount is also bad.
                decimal imp = FormatHelper.ConvertInvariant(this.Importo,0);
                // Checks run in order: both emails filled, emails equal, amount above zero; the
                // first failure shows its alert and nothing is posted.
                if (String.IsNullOrWhiteSpace(this.Email) || String.IsNullOrWhiteSpace(this.EmailConferma))
                {
                    UserDialogs.Instance.Alert(new AlertConfig().SetTitle(this.Title).SetMessage(I18n.Translate("Registration_MESSAGE_EMAIL_NO_VALIDE")).SetOkText(I18n.Translate("BUTTON_CHIUDI")));

                }
                else if (this.Email != this.EmailConferma)
                {
                    UserDialogs.Instance.Alert(new AlertConfig().SetTitle(this.Title).SetMessage(I18n.Translate("Registration_MESSAGE_EMAIL_DIFFERENTI")).SetOkText(I18n.Translate("BUTTON_CHIUDI")));

                }
                else if (imp <= 0) {
                    UserDialogs.Instance.Alert(new AlertConfig().SetTitle(this.Title).SetMessage(I18n.Translate("Registration_MESSAGE_IMPORTO_NON_VALIDO")).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                }
                else
                {


                    MessageLabel = "";

                    // Only code, email and amount go to this endpoint; the privacy flags were
                    // already sent with the primary request.
                    InviaRegistrazioneSecondariaJsonRequest request = new InviaRegistrazioneSecondariaJsonRequest();
                    request.CodiceCliente = this.CustomerCode;
                    request.EmailCliente = this.Email;
                    request.ImportoUltimaFattura = imp;

                    var apirequest = appEngine.HttpRequest<InviaRegistrazioneSecondariaJsonResponse>(ConfigData.Server.BuildUrl("Authorize.InviaRegistrazioneSecondaria"));
                    var task = apirequest
                        .DoPostAsync(request, result =>
                        {
                            if (result.IsValid)
                            {
                                // A wrong invoice amount keeps the user on the secondary step with
                                // an alert, so they can correct the amount and resubmit.
                                if (result.ResponseData.FlagImportoFatturaErrato)
                                {
                                    UserDialogs.Instance.Alert(new AlertConfig().SetTitle(this.page.Title).SetMessage(I18n.Translate("Registration_Secondaria_MESSAGE_KO")).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                                }
                                else
                                {

                                    CompleteWithSuccess();

                                }
                            }
                            else
                            {
                                this.MessageLabel = result.Message;
                            }

                        });

                    DialogHelper.Instance.StartTaskWithLoadingDialog(task);
                }

            });

        }

        /// <summary>
        /// Shared finish for both steps: stores the customer code as the saved username, logs, then
        /// shows an alert whose button triggers navigation back.
        /// </summary>
        private void CompleteWithSuccess()
        {

            this.appEngine.AuthService.UserName = this.CustomerCode;
            this.appEngine.AuthService.SaveUserName = true;
            Logger.Instance.Info("Registration success!");
            // Navigation happens only inside the alert action, so the page stays open until the
            // user presses the button.
            UserDialogs.Instance.Alert(new AlertConfig().SetTitle(this.page.Title).SetMessage(I18n.Translate("Registration_MESSAGE_OK")).SetOkText(I18n.Translate("BUTTON_INDIETRO")).SetAction(() => { this.appEngine.Navigation.GoBack(); }));
        }

        /// <summary>
        /// Only document number 3 maps to a document code; any other number uses a fixed placeholder
        /// code and the generic error text.
        /// </summary>
        internal void DownloadDocumento(int numero)
        {
            // Both values are chosen before the download starts; the callback below captures
            // message.
            string message = null;
            string documentCode = null;
            if (numero == 3)
            {
                message = I18n.Translate("TEXT_ERRORE_DOCUMENTO") + ": " + I18n.Translate("Registration_LINK_PRIVACY");
                documentCode = I18n.Translate("Registration_DOC3");
            }
            else
            {
                message = I18n.Translate("TEXT_ERRORE_DOCUMENTO");
                documentCode = "sconosciuto";
            }

            // downlad
            DocumentGeneric.Instance.DownloadAndOpenAsync(documentCode, (result) => {
                
                // The alert uses the message chosen above and the page title; the callback does
                // not read result.
                UserDialogs.Instance.Alert(new AlertConfig().SetTitle(this.page.Title).SetMessage(message).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
            });
        }

        private void _backButtonAction()
        {
            this.appEngine.Navigation.GoBack();
        }
    }
}
