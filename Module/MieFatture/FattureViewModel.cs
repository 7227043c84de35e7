/*
 * A view model for an invoice search page, filtered by customer, date range and document number
 * range, and a check of whether the online invoice service is active. CheckServiceState posts a
 * status request and sets one of two state flags, then runs the caller's follow-up action only
 * when the service is active. On a failed check it alerts and leaves the page.
 * ExecuteSearchCommand requires a customer code, builds a list request from the filter properties
 * and posts it. It then either alerts that nothing was found or opens FattureListaPage with the
 * returned rows and AdminMode. The customer properties let CustomerSearchFilterModal work with
 * this view model through UseCustomerSearchFilter, and AdesioneCommand swaps this page for the
 * online invoice module.
 */
using System;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Engine.Utility;
using MobileFramework.Forms;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Http;
using MobileFramework.Localization;
using Module.Common.Data.Anagrafiche;
using Module.Fatture;
using Module.Fatture.Data;
using Module.Page.Clienti;
using Module.Resources;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Module.MieFatture
{
    public class FattureViewModel : ContentPageViewModelBase<FatturePage>, UseCustomerSearchFilter
    {
        /// <summary>
        /// Set only in the constructor and forwarded to FattureListaPage on every search that
        /// returns rows.
        /// </summary>
        public readonly bool AdminMode;

        public FattureViewModel(FatturePage page, bool adminMode) : base(page)
        {
            AdminMode = adminMode;
        }

        #region state

        /// <summary>
        /// StateActive and StateNotActive are separate flags, not one value and its negation. Both
        /// start false, so neither shows until a check succeeds, and CheckServiceState only ever
        /// sets one of them to true.
        /// </summary>
        public bool StateActive
        {
            get => _stateActive;
            set
            {
                _stateActive = value;
                OnPropertyChanged(nameof(StateActive));
            }
        }

        public bool StateNotActive
        {
            get => _stateNotActive;
            set
            {
                _stateNotActive = value;
                OnPropertyChanged(nameof(StateNotActive));
            }
        }

        private bool _stateActive;
        private bool _stateNotActive;

        /// <summary>
        /// Posts an empty status request while a loading dialog is shown, and handles the answer in
        /// the callback. doAfterCheck runs only when the call succeeds and the service is active.
        /// </summary>
        internal void CheckServiceState(Action doAfterCheck)
        {
            var data = new GetStatoWebFatturaJsonRequest();
            HttpRestRequest<GetStatoWebFatturaJsonResponse> request =
                appEngine.HttpRequest<GetStatoWebFatturaJsonResponse>(
                    StaticConfig.ConfigData.Server.BuildUrl("Fatture.GetStatoWebFattura"));
            DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(data,
                result =>
                {
                    if (result.IsValid)
                    {
                        Logger.Instance.Info("Recovery online invoce state changed with success: value = " +
                                             result.ResponseData.ServizioAttivo);
                        // Returning here skips doAfterCheck, so the follow-up runs only once the
                        // service is known to be active.
                        if (!result.ResponseData.ServizioAttivo)
                        {
                            StateNotActive = true;
                            return;
                        }

                        //qui c'è il via libera
                        StateActive = true;
                        // Uses the null-conditional call, so callers may pass null when they need
                        // no follow-up.
                        doAfterCheck?.Invoke();
                    }
                    else
                    {
                        // On an invalid response no state flag changes. Pressing OK navigates
                        // back, so the user cannot stay on a page whose service state is unknown.
                        UserDialogs.Instance.Alert(new AlertConfig
                        {
                            Title = page.Title,
                            Message = I18n.Translate("FatturaOnline_TEXT_GET_ERRORE"),
                            OkText = I18n.Translate("BUTTON_INDIETRO"),
                            OnAction = () => { appEngine.Navigation.GoBack(); }
                        });
                    }
                }));
        }

        #endregion

        /// <summary>
        /// Created on first access and cached in the backing field, so bindings always get the same
        /// Command instance.
        /// </summary>
        public Command AdesioneCommand => _AdesioneCommand ?? (_AdesioneCommand = new Command(() =>
        {
            ExecuteAdesioneCommand();
        }));

        private Command _AdesioneCommand;

        private void ExecuteAdesioneCommand()
        {
            // GoBack runs before GoTo, so the online invoice module replaces this page instead of
            // being stacked above it.
            AppEngine.BeginAsyncAction(() =>
            {
                appEngine.Navigation.GoBack();
                appEngine.Navigation.GoTo(new FattureOnlineService());
            });
        }

        #region CLIENT

        public string CustomerCode
        {
            get => _customerCode;
            set
            {
                _customerCode = value;
                OnPropertyChanged(nameof(CustomerCode));
            }
        }

        private string _customerCode;

        public bool IsCustomerEnabled
        {
            get => _enableCustomer;
            set
            {
                _enableCustomer = value;
                OnPropertyChanged(nameof(IsCustomerEnabled));
            }
        }

        private bool _enableCustomer;

        public bool IsCustomerVisible
        {
            get => _visibleCustomer;
            set
            {
                _visibleCustomer = value;
                OnPropertyChanged(nameof(IsCustomerVisible));
            }
        }

        private bool _visibleCustomer;

        /// <summary>
        /// Plain auto-properties that raise no change notification, so bindings do not refresh when
        /// they are set.
        /// </summary>
        public ICustomerListItem CustomerObject { get; set; }

        public bool CustomerSearchModalOpened { get; set; }

        public Command OpenCustomerSeachModalCommand =>
            _openCustomerSeachModalCommand ?? (_openCustomerSeachModalCommand = new Command(() =>
            {
                // Passes this view model to the modal as its UseCustomerSearchFilter.
                CustomerSearchFilterModal.Open(this);
            }));

        private Command _openCustomerSeachModalCommand;
        public bool FlagAbilitaConsegna { get; set; }

        #endregion

        #region FILTER

        public DateTime SearchDateFrom
        {
            get { return _searchDateFrom; }
            set
            {
                _searchDateFrom = value;
                OnPropertyChanged(nameof(SearchDateFrom));
            }
        }

        public DateTime SearchDateTo
        {
            get { return _searchDateTo; }
            set
            {
                _searchDateTo = value;
                OnPropertyChanged(nameof(SearchDateTo));
            }
        }

        public string NumeroFrom
        {
            get { return _numeroFrom; }
            set
            {
                _numeroFrom = value;
                OnPropertyChanged(nameof(NumeroFrom));
            }
        }

        public string NumeroTo
        {
            get { return _numeroTo; }
            set
            {
                _numeroTo = value;
                OnPropertyChanged(nameof(NumeroTo));
            }
        }

        private DateTime _searchDateFrom;
        private DateTime _searchDateTo;
        private string _numeroFrom;
        private string _numeroTo;

        #endregion

        public Command SearchCommand => _SearchCommand ?? (_SearchCommand = new Command(() =>
        {
            ExecuteSearchCommand();
        }));

        private Command _SearchCommand;

        /// <summary>
        /// Runs through BeginAsyncAction. It validates the customer, copies the filters into a
        /// GetListaFattureJsonRequest and posts it behind a loading dialog.
        /// </summary>
        public void ExecuteSearchCommand()
        {
            AppEngine.BeginAsyncAction(() =>
            {
                // A missing or blank customer code stops the search before any request is built.
                // The reason goes into MessageLabel.
                if (string.IsNullOrWhiteSpace(CustomerCode))
                {
                    MessageLabel = I18n.Translate("LeMieFatture_TEXT_CLIENTE_OBBLIGATORIO");
                    return;
                }

                //riempio l'oggetto della richiesta
                var data = new GetListaFattureJsonRequest();
                // Each Check call hands the filter value to its lambda, which writes the matching
                // request field.
                Check.IsNotNullOrWhiteSpace(CustomerCode, s => data.CodiceCliente = s);
                Check.IsNotNullAndFormatRS3Framework(SearchDateFrom, s => data.DataInizio = s);
                Check.IsNotNullAndFormatRS3Framework(SearchDateTo, s => data.DataFine = s);

                // Document numbers are left-padded with zeros to ten characters: "123" becomes
                // "0000000123". PadLeft never truncates, so longer input is sent unchanged.
                Check.IsNotNullOrWhiteSpace(NumeroFrom, s => data.NumeroDocumentoDal = s.PadLeft(10, '0'), null);
                Check.IsNotNullOrWhiteSpace(NumeroTo, s => data.NumeroDocumentoAl = s.PadLeft(10, '0'), null);

                HttpRestRequest<GetListaFattureJsonResponse> request =
                    appEngine.HttpRequest<GetListaFattureJsonResponse>(
                        StaticConfig.ConfigData.Server.BuildUrl("Fatture.GetListaFatture"));

                DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(data,
                    result =>
                    {
                        if (result.IsValid)
                        {
                            Logger.Instance.Info("'Fatture', data loaded with success!");
                            // An empty result shows a "no records" alert and keeps the user on the
                            // search page.
                            if (result.ResponseData.Data.Count == 0)
                            {
                                UserDialogs.Instance.Alert(new AlertConfig
                                {
                                    Title = page.Title,
                                    Message = I18n.Translate("TEXT_NESSUN_RECORD_ESTRATTO"),
                                    OkText = I18n.Translate("BUTTON_CHIUDI")
                                });
                            }
                            else
                            {
                                // Navigation from the request callback goes through
                                // BeginInvokeOnMainThread, so the page change happens on the UI
                                // thread.
                                AppEngine.BeginInvokeOnMainThread(()=>{ 
                                    appEngine.Navigation.GoTo(() =>
                                    {
                                        // The list page is built in a factory lambda from the
                                        // returned rows and AdminMode.
                                        return new FattureListaPage(result.ResponseData.Data, AdminMode);
                                    });
                                });
                            }
                        }
                        else
                        {
                            // An invalid response puts the server's message in MessageLabel
                            // instead of showing an alert.
                            MessageLabel = result.Message;
                        }
                    }));
            });
        }
    }
}
