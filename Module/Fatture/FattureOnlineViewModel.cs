/*
 * Drives a page that turns the online invoice service on or off. CheckServiceState reads the
 * current state from Fatture.GetStatoWebFattura and passes it to setupState, which then sets the
 * two state flags, Flag1, Flag2, FlagEnabled and the message label together. ApplyCommand
 * (activation) needs both Flag1 and Flag2 set, and DeactivateCommand needs the user to confirm
 * first. Both post to Fatture.SetStatoWebFattura and differ only in ServizioAttivo; on success
 * they refresh the local state and navigate back once the alert is closed. DownloadDocumento opens
 * one of two documents, picked by number.
 */
using Acr.UserDialogs;
using Module.Common.Data.Download;
using Module.Fatture.Data;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Http;
using MobileFramework.Http.Output.DTO;
using MobileFramework.Localization;
using Xamarin.Forms;

namespace Module.Fatture
{
    public class FattureOnlineViewModel : ContentPageViewModelBase<FatturaOnlinePage>
    {
        private string _customerCode;
        /// <summary>
        /// Set by setupState, and true only when the service is reported inactive. It is false
        /// while active and after a failed state check.
        /// </summary>
        private bool _flagEnabled = false;
        /// <summary>
        /// Activation is posted only when both Flag1 and Flag2 are true. setupState sets both flags
        /// when the service is active and clears both when it is inactive.
        /// </summary>
        private bool _flag1 = false;
        private bool _flag2 = false;
        /// <summary>
        /// After setupState, StateActive and StateNotActive always hold opposite values. Only a
        /// failed CheckServiceState sets both to false, which the page shows as an unknown state.
        /// </summary>
        private bool _stateActive = false;
        private bool _stateNotActive = false;
        private Command _applyCommand;
        private Command _deactivateCommand;

        public FattureOnlineViewModel(FatturaOnlinePage page) : base(page) { }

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

        public bool FlagEnabled
        {
            get
            {
                return _flagEnabled;
            }
            set
            {
                _flagEnabled = value;
                OnPropertyChanged("FlagEnabled");
            }
        }

        public bool Flag1
        {
            get
            {
                return _flag1;
            }
            set
            {
                _flag1 = value;
                OnPropertyChanged("Flag1");
            }
        }

        public bool Flag2
        {
            get
            {
                return _flag2;
            }
            set
            {
                _flag2 = value;
                OnPropertyChanged("Flag2");
            }
        }

        public bool StateActive
        {
            get
            {
                return _stateActive;
            }
            set
            {
                _stateActive = value;
                OnPropertyChanged("StateActive");
            }
        }

        public bool StateNotActive
        {
            get
            {
                return _stateNotActive;
            }
            set
            {
                _stateNotActive = value;
                OnPropertyChanged("StateNotActive");
            }
        }

        #region Commands
        public Command ApplyCommand
        {
            get
            {
                // The ?? builds the command on the first get only, so every later get returns the
                // same instance.
                return _applyCommand ?? (_applyCommand = new Command(() =>
                {
                    _executeApply();
                }));
            }
        }
        private void _executeApply()
        {
            AppEngine.BeginAsyncAction(() =>
            {
                // The flags are checked in order, so when both are false the user sees only the
                // Flag1 alert and must come back for the second one.
                if (!Flag1)
                {
                    UserDialogs.Instance.Alert(new AlertConfig()
                                    .SetTitle(page.Title)
                                    .SetMessage(I18n.Translate("FatturaOnline_TEXT_LINK1_ALERT"))
                                    .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                                );
                    return;
                }
                if (!Flag2)
                {
                    UserDialogs.Instance.Alert(new AlertConfig()
                                    .SetTitle(page.Title)
                                    .SetMessage(I18n.Translate("FatturaOnline_TEXT_LINK2_ALERT"))
                                    .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                                    );
                    return;
                }

                // Reached only when both flags are true; the request asks the server to switch the
                // service on.
                SetStatoWebFatturaJsonRequest RequestData = new SetStatoWebFatturaJsonRequest();
                RequestData.ServizioAttivo = true;
                HttpRestRequest<EmptyOutputDTO> request = appEngine.HttpRequest<EmptyOutputDTO>(StaticConfig.ConfigData.Server.BuildUrl("Fatture.SetStatoWebFattura"));
                // The POST runs behind a loading dialog. The callback chooses its branch from
                // result.IsValid alone.
                DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(RequestData, (HttpEngineResponse<EmptyOutputDTO> result) =>
                {
                    if (result.IsValid)
                    {
                        Logger.Instance.Info("Online invoce state changed with success!");
                        // The local state is updated before the alert, so the page already shows
                        // the active state while the dialog is open. Closing the dialog navigates
                        // back.
                        setupState(true);

                        UserDialogs.Instance.Alert(new AlertConfig()
                            .SetTitle(page.Title)
                            .SetMessage(I18n.Translate("FatturaOnline_TEXT_SET_OK"))
                            .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                            .SetAction(() =>
                            {
                                appEngine.Navigation.GoBack();
                            })
                        );
                    }
                    else
                    {
                        // On failure the server's message goes into the label and the local state
                        // is not changed. This alert does not navigate, so the user stays on the
                        // page and can retry.
                        MessageLabel = result.Message;
                        UserDialogs.Instance.Alert(new AlertConfig()
                            .SetTitle(page.Title)
                            .SetMessage(I18n.Translate("FatturaOnline_TEXT_SET_ERRORE"))
                            .SetOkText(I18n.Translate("BUTTON_INDIETRO"))
                        );
                    }
                }));
            });
        }

        public Command DeactivateCommand
        {
            get
            {
                return _deactivateCommand ?? (_deactivateCommand = new Command(() =>
                {
                    _executeDeactivate();
                }));
            }
        }
        private void _executeDeactivate()
        {
            // The request is sent only if the user confirms. Cancelling sends nothing and keeps
            // the current state.
            AppEngine.BeginAsyncAction(() =>
            {
                // Chiedo conferma
                UserDialogs.Instance.Confirm(new ConfirmConfig()
                    .SetTitle(page.Title)
                    .SetMessage(I18n.Translate("FatturaOnline_TEXT_DISATTIVAZIONE"))
                    .SetOkText(I18n.Translate("BUTTON_CONFERMA"))
                    .SetCancelText(I18n.Translate("BUTTON_ANNULLA"))
                    .SetAction((bool result) =>
                    {
                        if (result)
                        {
                            Disattivazione();
                        }
                    })
                );

            });
        }

        /// <summary>
        /// Uses the same endpoint as activation but with ServizioAttivo false. On success,
        /// setupState(false) clears Flag1 and Flag2, so a later reactivation needs both set again.
        /// </summary>
        private void Disattivazione()
        {
            SetStatoWebFatturaJsonRequest RequestData = new SetStatoWebFatturaJsonRequest();
            RequestData.ServizioAttivo = false;
            HttpRestRequest<EmptyOutputDTO> request = appEngine.HttpRequest<EmptyOutputDTO>(StaticConfig.ConfigData.Server.BuildUrl("Fatture.SetStatoWebFattura"));
            DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(RequestData, (HttpEngineResponse<EmptyOutputDTO> result) =>
            {
                if (result.IsValid)
                {
                    Logger.Instance.Info("Online invoce state changed with success!");
                    setupState(false);

                    UserDialogs.Instance.Alert(new AlertConfig()
                        .SetTitle(page.Title)
                        .SetMessage(I18n.Translate("FatturaOnline_TEXT_DESET_OK"))
                        .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                        .SetAction(() =>
                        {
                            appEngine.Navigation.GoBack();
                        })
                    );
                }
                else
                {
                    // As with activation, a failure keeps the current state, shows the server
                    // message in the label and does not navigate.
                    MessageLabel = result.Message;
                    UserDialogs.Instance.Alert(new AlertConfig()
                        .SetTitle(page.Title)
                        .SetMessage(I18n.Translate("FatturaOnline_TEXT_DESET_ERRORE"))
                        .SetOkText(I18n.Translate("BUTTON_INDIETRO"))
                    );
                }
            }));
        }
        #endregion

        /// <summary>
        /// Sends an empty request. On success, the returned ServizioAttivo is passed straight to
        /// setupState, so the page reflects the server's value.
        /// </summary>
        internal void CheckServiceState()
        {
            GetStatoWebFatturaJsonRequest RequestData = new GetStatoWebFatturaJsonRequest();
            HttpRestRequest<GetStatoWebFatturaJsonResponse> request = appEngine.HttpRequest<GetStatoWebFatturaJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Fatture.GetStatoWebFattura"));
            DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(RequestData, (HttpEngineResponse<GetStatoWebFatturaJsonResponse> result) =>
            {

                if (result.IsValid)
                {
                    Logger.Instance.Info("Recovery online invoce state changed with success: value = " + result.ResponseData.ServizioAttivo.ToString());
                    setupState(result.ResponseData.ServizioAttivo);
                }
                else
                {
                    // When the state cannot be read, every flag is cleared, including both state
                    // flags. The page then shows neither state, FlagEnabled stays false and the
                    // red label reports an unknown state. Pressing OK on the alert leaves the
                    // page.
                    StateActive = false;
                    StateNotActive = false;
                    Flag1 = false;
                    Flag2 = false;
                    FlagEnabled = false;
                    MessageLabel = I18n.Translate("FatturaOnline_STATO_SERVIZIO_SCONOSCIUTO");
                    MessageLabelColor = Color.Red;
                    MessageLabelFontAttributes = "";
                    UserDialogs.Instance.Alert(new AlertConfig()
                        .SetTitle(page.Title)
                        .SetMessage(I18n.Translate("FatturaOnline_TEXT_GET_ERRORE"))
                        .SetOkText(I18n.Translate("BUTTON_INDIETRO"))
                        .SetAction(() =>
                        {
                            appEngine.Navigation.GoBack();
                        })
                    );
                }

            }));
        }

        /// <summary>
        /// StateNotActive is computed from StateActive, so exactly one of the two blocks below
        /// runs. For state = true, Flag1 and Flag2 become true, FlagEnabled becomes false and the
        /// label is green and bold. For state = false, both flags are cleared, FlagEnabled becomes
        /// true and the label is blue and bold.
        /// </summary>
        internal void setupState(bool state)
        {
            StateActive = state;
            StateNotActive = !StateActive;
            if (StateActive)
            {
                Flag1 = true;
                Flag2 = true;
                FlagEnabled = false;
                MessageLabel = I18n.Translate("FatturaOnline_STATO_SERVIZIO_ATTIVO");
                MessageLabelColor = Color.Green;
                MessageLabelFontAttributes = "Bold";
            }
            if (StateNotActive)
            {
                Flag1 = false;
                Flag2 = false;
                FlagEnabled = true;
                MessageLabel = I18n.Translate("FatturaOnline_STATO_SERVIZIO_NONATTIVO");
                MessageLabelColor = Color.Blue;
                MessageLabelFontAttributes = "Bold";
            }
        }

        /// <summary>
        /// numero 1 or 2 picks a translated document code and a matching error text. Any other
        /// value uses the generic error text and the code "sconosciuto"; for example, numero = 3
        /// takes the default branch.
        /// </summary>
        internal void DownloadDocumento(int numero)
        {
            string errorMessage;
            string documentCode = null;
            switch (numero)
            {
                case 1:
                    errorMessage = I18n.Translate("TEXT_ERRORE_DOCUMENTO") + ": " + I18n.Translate("FatturaOnline_TEXT_LINK1");
                    documentCode = I18n.Translate("FatturaOnline_DOC1");
                    break;
                case 2:
                    errorMessage = I18n.Translate("TEXT_ERRORE_DOCUMENTO") + ": " + I18n.Translate("FatturaOnline_TEXT_LINK2");
                    documentCode = I18n.Translate("FatturaOnline_DOC2");
                    break;
                default:
                    errorMessage = I18n.Translate("TEXT_ERRORE_DOCUMENTO");
                    documentCode = "sconosciuto";
                    break;
            }

            // The callback shows errorMessage every time it is invoked and never reads result.
            DocumentGeneric.Instance.DownloadAndOpenAsync(documentCode, (MobileFramework.Http.HttpEngineResponse<GetDocumentoDataJsonResponse> result) =>
            {
                UserDialogs.Instance.Alert(new AlertConfig()
                                .SetTitle(page.Title)
                                .SetMessage(errorMessage)
                                .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                            );
            });
        }
    }
}
