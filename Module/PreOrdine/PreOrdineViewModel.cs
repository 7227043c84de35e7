/*
 * Drives a pre-order entry page: the user picks a customer, deposit, destination, product and time
 * slot, enters quantity, price, delivery date and notes, and sends them to the server. Changing
 * the customer or the deposit queues reloads on the main thread. The reloads refill the
 * destination, time-slot and product lists from shared container singletons, and results are
 * written back on the main thread. Picker state lives in the picker-support objects; the view
 * model only wraps their selected indexes with change notifications. Sending parses the numeric
 * fields, checks the required choices in a fixed order, builds a creation request and posts it
 * behind a loading dialog.
 */
namespace Module.PreOrdine {
    using System;
    using System.Collections.Generic;
    using Acr.UserDialogs;
    using Common.Data.Anagrafiche;
    using FormUtility;
    using MobileFramework.Config;
    using MobileFramework.DataContainer;
    using MobileFramework.Engine;
    using MobileFramework.Engine.Helper;
    using MobileFramework.Engine.Utility;
    using MobileFramework.Forms.ViewModel;
    using MobileFramework.Http;
    using MobileFramework.Localization;
    using MobileFramework.Utility;
    using Page.Clienti;
    using Page.Destinazioni;
    using Preventivo.Data;
    using Xamarin.Forms;

    public class PreOrdineViewModel : ContentPageViewModelBase<PreOrdinePage>, UseCustomerSearchFilter, UseDestinationList {
        private string                    _customerCode;
        private bool                      _enableCustomer;
        private bool                      _visibleCustomer;
        private ICustomerListItem         _customerObject;
        private Command                   _openCustomerSeachModalCommand;
        private string                    _quantitaRichiesta;
        private string                    _prezzo;
        private bool                      _visiblePrezzo;
        private DateTime                  _dataConsegna;
        private string                    _nota;
        private string                    _notaSblocco;
        /// <summary>
        /// Filter of the last product request that completed, used to skip a reload when nothing
        /// that shapes the product list has changed.
        /// </summary>
        private RecuperaProdottidisponibiliJsonRequest _lastFilter;
        private string                    _destinationCode;
        private bool                      _enableDestination;
        private bool                      _visibleDestination;
        private IDestinationListItem      _destinationObject;
        private Command                   _openDestinazioniListModalCommand;
        public bool FlagAbilitaConsegna { get; set; } = true;
        public PickerSupportDepositi            DepositiPickerSupport = new PickerSupportDepositi(
            true);
        public PickerSupportProdottiDisponibili ProdottiDisponibiliPickerSupport = new PickerSupportProdottiDisponibili(true);
        public PickerSupportFasceOrarie         FasciaOrariaPickerSupport { get; set; } = new PickerSupportFasceOrarie(false);

        public PreOrdineViewModel(PreOrdinePage page) : base(page) {
        }

        public List<string> DepotList => this.DepositiPickerSupport.Items;

        /// <summary>
        /// Index of the selected deposit, read from and written to the deposit picker support.
        /// </summary>
        public int DepositoSelectedIndex {
            get => this.DepositiPickerSupport.AttributeSelectedIndex;
            set {
                Action changeAction = null;
                // A reload action is created only when the index actually changes, so setting the
                // same value again passes null instead of reloading slots and products.
                if (this.DepositiPickerSupport.AttributeSelectedIndex != value) {
                    changeAction = () => this.OnDepotChangeReloaderAction(false);
                }

                this.DepositiPickerSupport.AttributeSelectedIndex = value;

                // The new index is stored and announced before the reload is queued, so the reload
                // reads the new deposit's code.
                this.OnPropertyChanged(nameof(this.DepositoSelectedIndex));
                AppEngine.BeginInvokeOnMainThread(changeAction);
            }
        }


        /// <summary>
        /// Reloads without flushing: time slots are fetched again for the current customer and the
        /// new deposit, and the product list is refreshed with the new deposit in its filter.
        /// </summary>
        public Action<bool> OnDepotChangeReloaderAction => flush => {
            this.ReloadFasciaOraria(flush);
            this.ReloadProdottiDisponibili();
        };


        /// <summary>
        /// The deposit picker is shown only when the deposit list has items.
        /// </summary>
        public bool IsDepositoVisibile => this.DepositiPickerSupport.HasItems;

        public string CustomerCode {
            get => this._customerCode;
            set {
                Action changeAction = null;
                // Reloads happen only while the customer search modal is open, so setting the code
                // from elsewhere changes the value without touching the dependent lists.
                if (this._customerCode != value && this.CustomerSearchModalOpened) {
                    changeAction = () => this.CustomerReloaderAction(false);
                }

                this._customerCode = value;
                this.OnPropertyChanged(nameof(this.CustomerCode));
                AppEngine.BeginInvokeOnMainThread(changeAction);
            }
        }

        /// <summary>
        /// With flush true the customer object is cleared and the destination and time-slot lists
        /// are emptied. With flush false they are reloaded for the current code. Products are
        /// reloaded in both cases.
        /// </summary>
        public Action<bool> CustomerReloaderAction => flush => {
            if (flush)
                this.CustomerObject = null;
            // With no customer loaded the price field is shown. With a customer it is shown only
            // when the price list equals "PLT"; any other list hides it and turns off the price
            // check on send.
            this.IsPrezzoVisible = this.CustomerObject != null ? this.CustomerObject.Listino == "PLT" : true;
            this.ReloadDestinazioni(flush);
            this.ReloadFasciaOraria(flush);
            this.ReloadProdottiDisponibili();

        };

        public bool IsCustomerEnabled {
            get => this._enableCustomer;
            set {
                this._enableCustomer = value;
                this.OnPropertyChanged(nameof(this.IsCustomerEnabled));
            }
        }

        public bool IsCustomerVisible {
            get => this._visibleCustomer;
            set {
                this._visibleCustomer = value;
                this.OnPropertyChanged(nameof(this.IsCustomerVisible));
            }
        }

        /// <summary>
        /// Also notifies IsCustomerLoaded, which is derived from this value and has no setter of
        /// its own.
        /// </summary>
        public ICustomerListItem CustomerObject {
            get => this._customerObject;
            set {
                this._customerObject = value;
                this.OnPropertyChanged(nameof(this.CustomerObject));
                this.OnPropertyChanged(nameof(this.IsCustomerLoaded));
            }
        }

        public bool CustomerSearchModalOpened { get; set; }

        /// <summary>
        /// Created on first use and reused afterwards, so every binding shares one command
        /// instance.
        /// </summary>
        public Command OpenCustomerSeachModalCommand => this._openCustomerSeachModalCommand ??
                                                        (this._openCustomerSeachModalCommand =
                                                            new Command(() => CustomerSearchFilterModal.Open(this)));

        public bool IsCustomerLoaded => this.CustomerObject != null;


        public string QuantitaRichiesta {
            get => this._quantitaRichiesta;
            set {
                this._quantitaRichiesta = value;
                this.OnPropertyChanged(nameof(this.QuantitaRichiesta));
            }
        }

        public string Prezzo {
            get => this._prezzo;
            set {
                this._prezzo = value;
                this.OnPropertyChanged(nameof(this.Prezzo));
            }
        }

        /// <summary>
        /// Also notifies IsNotPrezzoVisible so that views bound to the inverted flag stay in step.
        /// </summary>
        public bool IsPrezzoVisible {
            get => this._visiblePrezzo;
            set {
                this._visiblePrezzo = value;
                this.OnPropertyChanged(nameof(this.IsPrezzoVisible));
                this.OnPropertyChanged(nameof(this.IsNotPrezzoVisible));
            }
        }

        public bool IsNotPrezzoVisible => !this._visiblePrezzo;

        public DateTime DataConsegna {
            get => this._dataConsegna;
            set {
                this._dataConsegna = value;
                this.OnPropertyChanged(nameof(this.DataConsegna));
            }
        }

        public string Nota {
            get => this._nota;
            set {
                this._nota = value;
                this.OnPropertyChanged(nameof(this.Nota));
            }
        }

        public string NotaSblocco {
            get => this._notaSblocco;
            set {
                this._notaSblocco = value;
                this.OnPropertyChanged(nameof(this.NotaSblocco));
            }
        }

        public List<string> ProdottoDisponibileList {
            get => this.bc.Get<List<string>>(nameof(this.ProdottoDisponibileList));
            set => this.bc.Set(value, nameof(this.ProdottoDisponibileList));
        }

        /// <summary>
        /// Any index other than 0 is stored as given.
        /// </summary>
        public int ProdottoDisponibileSelectedIndex {
            get => this.ProdottiDisponibiliPickerSupport.AttributeSelectedIndex;
            set {
                // Nel caso in cui e' scelta la prima voce, la riporto alla posizione -1 per non selezionare
                // nessun valore perche di fatto le voci da selezionare siano tutte vere e non mostrare la prima che ha la funzione di Placeholder
                if (value == 0)
                    value = -1;

                this.ProdottiDisponibiliPickerSupport.AttributeSelectedIndex = value;
                this.OnPropertyChanged(nameof(this.ProdottoDisponibileSelectedIndex));
            }
        }

        /// <summary>
        /// Builds a filter from the customer, the selected deposit and the formatted delivery date.
        /// The customer code goes into the filter only when a customer object is loaded, so a typed
        /// code alone does not filter products.
        /// </summary>
        public void ReloadProdottiDisponibili() {
            var deposito = this.DepositiPickerSupport.SourceElementSelected;
            RecuperaProdottidisponibiliJsonRequest filter = new RecuperaProdottidisponibiliJsonRequest() {
                CodiceCliente = this.CustomerObject != null ? this.CustomerCode : null,
                CodiceDeposito = deposito?.Codice,
                DataConsegna   = FormatHelper.ToStringResDataFramework(this.DataConsegna)
            };

            // Skips the request when the filter equals the last successful one, so repeated
            // customer or deposit events with the same values send nothing.
            if (filter.Equals(this._lastFilter))
                return;

            // The callback records which filter succeeded and then rebuilds the picker from
            // whatever the container holds.
            ProdottiDisponibiliContainer.Instance.Reload(filter, response => {
                if (response.ErrorFound) {
                    response.ShowErrorFound(this.page.Title);
                }

                // On failure the stored filter is replaced by an empty request, so the next call
                // with the same customer, deposit and date is sent again.
                if (!response.CompletedOk) {
                    this._lastFilter = new RecuperaProdottidisponibiliJsonRequest();
                }
                else {
                    this._lastFilter = filter;
                }

                // The picker is refilled even after a failed request. The list and the selected
                // index are announced again so that the view redraws both.
                AppEngine.BeginInvokeOnMainThread(() => {
                    this.ProdottiDisponibiliPickerSupport.InitializeItems(ProdottiDisponibiliContainer.Instance.ItemList);
                    this.ProdottoDisponibileList = this.ProdottiDisponibiliPickerSupport.Items;
                    this.OnPropertyChanged(nameof(this.ProdottoDisponibileSelectedIndex));
                });
            });
        }

        public int FasciaOrariaSelectedIndex {
            get => this.FasciaOrariaPickerSupport.AttributeSelectedIndex;
            set {
                this.FasciaOrariaPickerSupport.AttributeSelectedIndex = value;
                this.OnPropertyChanged(nameof(this.FasciaOrariaSelectedIndex));
            }
        }

        /// <summary>
        /// The getter reports whether time slots are loaded. The setter writes the picker support's
        /// visibility flag and notifies.
        /// </summary>
        public bool IsFasciaOrariaVisible {
            get => this.FasciaOrariaPickerSupport.HasItems;
            set {
                this.FasciaOrariaPickerSupport.AttributeVisible = value;
                this.OnPropertyChanged(nameof(this.IsFasciaOrariaVisible));
            }
        }


        /// <summary>
        /// With flush true the slot list is emptied at once and its index and visibility are
        /// announced. Otherwise slots are fetched for the customer and the selected deposit.
        /// </summary>
        public void ReloadFasciaOraria(bool flush) {
            if (flush) {
                this.FasciaOrariaPickerSupport.InitializeItems(null);
                this.OnPropertyChanged(nameof(this.FasciaOrariaSelectedIndex));
                this.OnPropertyChanged(nameof(this.IsFasciaOrariaVisible));
            }
            else {
                // No request is made without a customer code, so the current slots stay as they
                // are.
                if (string.IsNullOrWhiteSpace(this.CustomerCode)) return;
                var deposito = this.DepositiPickerSupport.SourceElementSelected;

                FasciaOrariaContainer.Instance.Reload(new RecuperaFasciaOrariaJsonRequest() {
                    Cliente  = this.CustomerCode,
                    Deposito = deposito?.Codice
                }, response => {
                    if (response.ErrorFound) {
                        response.ShowErrorFound(this.page.Title);
                    }

                    // A failed request leaves the slots already shown unchanged; only a completed
                    // one replaces them on the main thread.
                    if (!response.CompletedOk) return;
                    AppEngine.BeginInvokeOnMainThread(() => {
                        this.FasciaOrariaPickerSupport.InitializeItems(FasciaOrariaContainer.Instance.ItemList);
                        this.OnPropertyChanged(nameof(this.FasciaOrariaSelectedIndex));
                        this.OnPropertyChanged(nameof(this.IsFasciaOrariaVisible));
                    });
                });
            }
        }

        public string DestinationCode {
            get => this._destinationCode;
            set {
                this._destinationCode = value;
                this.OnPropertyChanged(nameof(this.DestinationCode));
            }
        }

        public bool IsDestinationEnabled {
            get => this._enableDestination;
            set {
                this._enableDestination = value;
                this.OnPropertyChanged(nameof(this.IsDestinationEnabled));
            }
        }

        public bool IsDestinationVisible {
            get => this._visibleDestination;
            set {
                this._visibleDestination = value;
                this.OnPropertyChanged(nameof(this.IsDestinationVisible));
            }
        }

        public IDestinationListItem DestinationObject {
            get => this._destinationObject;
            set {
                this._destinationObject = value;
                this.OnPropertyChanged(nameof(this.DestinationObject));
            }
        }

        public bool DestinationListModalOpened { get; set; }

        /// <summary>
        /// The destination list is read from the container when the command runs, so the modal
        /// shows the most recent reload.
        /// </summary>
        public Command OpenDestinationListModalCommand => this._openDestinazioniListModalCommand ??
                                                          (this._openDestinazioniListModalCommand =
                                                              new Command(() => DestinationListModal.Open(
                                                                  this, DestinazioniContainer.Instance.ItemList)));

        /// <summary>
        /// Flushing hides the destination field and clears both the object and the code, so send
        /// stops with the missing-destination alert until a new customer is chosen.
        /// </summary>
        public void ReloadDestinazioni(bool flush) {
            if (flush) {
                this.IsDestinationVisible = false;
                this.DestinationObject    = null;
                this.DestinationCode      = null;
            }
            else {
                var container = DestinazioniContainer.Instance;
                container.Reload(new RecuperaDestinazioniJsonRequest() {CodiceCliente = this.CustomerCode}, response => {
                    if (response.ErrorFound) {
                        response.ShowErrorFound(this.page.Title);
                    }

                    // As with time slots, a failed load keeps the previous destination state.
                    if (!response.CompletedOk) return;
                    AppEngine.BeginInvokeOnMainThread(() => {
                        var listaDestinazioni = container.ItemList;
                        // Example: zero destinations hide the field. One destination is shown but
                        // disabled and chosen automatically with its code. Two or more are shown
                        // and enabled, with the choice cleared so the user must pick one.
                        this.IsDestinationVisible = listaDestinazioni.Count > 0;
                        this.IsDestinationEnabled = listaDestinazioni.Count > 1;
                        if (container.ItemList.Count == 1) {
                            this.DestinationObject = container.ItemList[0];
                            this.DestinationCode   = this.DestinationObject.Codice;
                        }
                        else {
                            this.DestinationObject = null;
                            this.DestinationCode   = null;
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Created once on first use; running it hands InviaPreOrdine to
        /// AppEngine.BeginAsyncAction.
        /// </summary>
        public Command RequestCommand =>
            this._requestCommand ?? (this._requestCommand = new Command(this.ExecuteRequestCommand));

        private Command _requestCommand;

        void ExecuteRequestCommand() {
            AppEngine.BeginAsyncAction(this.InviaPreOrdine);
        }

        /// <summary>
        /// Shows a validation alert with the pre-order title, the given message and a close button;
        /// callers return right after it.
        /// </summary>
        private void _errore(String message)
        {
            UserDialogs.Instance.Alert(
                new AlertConfig()
                    .SetTitle(I18n.Translate("TITLE_ALERT_PREORDINE"))
                    .SetMessage(message)
                    .SetOkText(I18n.Translate("BUTTON_CHIUDI")));
        }
        /// <summary>
        /// Steps run in order: parse and normalise quantity and price, validate, build the request,
        /// then post it. Parsing comes first, so the fields are rewritten even when validation then
        /// fails.
        /// </summary>
        private void InviaPreOrdine() {
            var quantitaString = QuantitaRichiesta;
            int quantita = 0;
            try
            {
                // The parsed value is cast to int and written back as text. A failed parse clears
                // the field and leaves quantity at 0, which the later quantity check rejects.
                quantita = (int)FormatHelper.ConvertInvariant(quantitaString,0);
                this.QuantitaRichiesta = Convert.ToString(quantita);
            }
            catch (Exception e)
            {
                this.QuantitaRichiesta = "";
                Logger.Instance.Error("Error converting number", e,false);
            }
            var prezzoString = Prezzo;
            decimal prezzo = 0;
            try
            {
                // The price is parsed the same way, with 5 as the second argument. Its normalised
                // text is written back, and a failed parse clears the field and leaves the price
                // at 0.
                prezzo = FormatHelper.ConvertInvariant(prezzoString, 5);
                this.Prezzo = Convert.ToString(prezzo);
            }
            catch (Exception e)
            {
                this.Prezzo = "";
                Logger.Instance.Error("Error converting number", e, false);
            }
            
            // Checks run in a fixed order and only the first failure is reported. Example: with no
            // customer and no product, only the missing-customer alert appears.
            if (String.IsNullOrWhiteSpace(this.CustomerCode))
            {
                this._errore(I18n.Translate("TEXT_CLIENTE_OBBLIGATORIO"));
                return;
            }

            if (String.IsNullOrWhiteSpace(this.DestinationCode))
            {
                this._errore(I18n.Translate("TEXT_DESTINAZIONE_OBBLIGATORIA"));
                return;
            }

            // A time slot is required only when the slot picker has items.
            if (this.IsFasciaOrariaVisible && !this.FasciaOrariaPickerSupport.IsSelected)
            {
                this._errore(I18n.Translate("TEXT_FASCIA_ORARIA_OBBLIGATORIA"));
                return;
            }

            if (!this.ProdottiDisponibiliPickerSupport.IsSelected) {
                this._errore(I18n.Translate("TEXT_PRODOTTO_NON_VALIDO"));
                return;
            }

            // Zero, negative and unparsed quantities all land here.
            if (quantita <= 0)
            {
                this._errore(I18n.Translate("TEXT_QUANTITA_NON_VALIDA"));
                return;
            }


            // The price must be positive only while the price field is shown; with it hidden, a
            // price of 0 passes and is sent as 0.
            if (this.IsPrezzoVisible && prezzo <= 0)
            {
                this._errore(I18n.Translate("TEXT_PREZZO_NON_VALIDO"));
                return;
            }

            // The deposit, product and time-slot codes are set through setters passed to
            // Check.IsSelection together with each picker's current index. The deposit is not
            // among the checks above.
            var data = new CreaPreordineJsonRequest();
            Check.IsSelection(this.DepositiPickerSupport, this.DepositiPickerSupport.AttributeSelectedIndex, x => data.Deposito = x.Codice);
            data.CodiceCliente = this.CustomerCode;
            data.CodiceDestinazione = this.DestinationCode;
            Check.IsSelection(this.ProdottiDisponibiliPickerSupport, this.ProdottiDisponibiliPickerSupport.AttributeSelectedIndex, x => data.CodiceProdotto = x.Codice);
            data.Quantita = quantita;
            // The delivery date is sent as the order date, formatted the same way as in the
            // product filter.
            data.DataOrdine = FormatHelper.ToStringResDataFramework(this.DataConsegna);
            data.Prezzo = prezzo;
            Check.IsSelection(this.FasciaOrariaPickerSupport, this.FasciaOrariaPickerSupport.AttributeSelectedIndex, x => data.OrarioConsegna = x.Codice);
            data.Nota = this.Nota;
            data.NotaSblocco = this.NotaSblocco;
            
            // The endpoint URL is built from the configured server and the "Order.CreaPreOrdine"
            // key.
            var request = this.appEngine.HttpRequest<CreaPreordineJsonResponse>(
                StaticConfig.ConfigData.Server.BuildUrl("Order.CreaPreOrdine"));

            // The post runs while a loading dialog is shown, and its callback handles both
            // outcomes.
            DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(data, result => {
                if (result.IsValid) {
                    var CreaPreordineResult = result.ResponseData;
                    Logger.Instance.Info("Creation 'Preventivo' with success!");
                    // The success alert shows the new order code. When StatoOrdine equals "S" it
                    // adds the blocked-order text, and pressing OK navigates back from the page.
                    UserDialogs.Instance.Alert(
                        new AlertConfig()
                           .SetTitle(I18n.Translate("TITLE_ALERT_PREORDINE"))
                           .SetMessage(I18n.Translate("TEXT_NUOVO_PREORDINE")+"\n"+ CreaPreordineResult.CodiceOrdine + (CreaPreordineResult.StatoOrdine == "S" ? "\n\n" + I18n.Translate("TEXT_NUOVO_PREORDINE_BLOCCATO") : ""))
                           .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                           .SetAction(() => this.appEngine.Navigation.GoBack()));

                }
                else {
                    // On failure the server message is added to the error text and the page stays
                    // open, so the user can correct the data and send again.
                    UserDialogs.Instance.Alert(
                        new AlertConfig()
                           .SetTitle(I18n.Translate("TITLE_ALERT_PREORDINE"))
                           .SetMessage(
                                I18n.Translate("TEXT_ERRORE_PREORDINE")+"\n" + result.Message)
                           .SetOkText(I18n.Translate("BUTTON_INDIETRO")));
                }
            }));

            
        }

        /// <summary>
        /// Handles a creation response the same way as the callback in InviaPreOrdine: on success
        /// it shows the order code, adds the blocked-order text when StatoOrdine equals "S", and
        /// navigates back through NavigateBack when the alert is closed. On failure it shows the
        /// error message.
        /// </summary>
        private void OnPreOrdineResponse(HttpEngineResponse<CreaPreordineJsonResponse> result)
        {
            if (result.IsValid)
            {
                var CreaPreordineResult = result.ResponseData;
                Logger.Instance.Info("Creation 'Preventivo' with success!");
                UserDialogs.Instance.Alert(
                    new AlertConfig()
                        .SetTitle(I18n.Translate("TITLE_ALERT_PREORDINE"))
                        .SetMessage(I18n.Translate("TEXT_NUOVO_PREORDINE") + "\n" + CreaPreordineResult.CodiceOrdine + (CreaPreordineResult.StatoOrdine == "S" ? "\n\n" + I18n.Translate("TEXT_NUOVO_PREORDINE_BLOCCATO") : ""))
                        .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                        .SetAction(this.NavigateBack));

            }
            else
            {
                UserDialogs.Instance.Alert(
                    new AlertConfig()
                        .SetTitle(I18n.Translate("TITLE_ALERT_PREORDINE"))
                        .SetMessage(
                            I18n.Translate("TEXT_ERRORE_PREORDINE") + "\n" + result.Message)
                        .SetOkText(I18n.Translate("BUTTON_INDIETRO")));
            }
        }

        /// <summary>
        /// Goes back one page through the app engine's navigation.
        /// </summary>
        private void NavigateBack()
        {
        this.appEngine.Navigation.GoBack();
        }
    }
}
