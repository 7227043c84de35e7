/*
 * View model for an invoice list page. Setting RisultatoRicerca rebuilds SearchList with one
 * InvoiceListItem per invoice, and each item wraps the entity and holds this view model as
 * ParentViewModel. Each row copies ShowCustomer when it is created, so ShowCustomer must be set
 * before RisultatoRicerca for the rows to reflect it. InvoiceListItem exposes entity fields as
 * display values: amounts become currency strings, and the numeric state becomes a translated
 * label and a colour. Failures of the document download are reported through an alert dialog.
 */
using Module.Common.Data.Download;
using Module.Fatture.Data;
using Module.Richieste;
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using MobileFramework.Forms.Utility.ListView;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Http;
using MobileFramework.Localization;
using MobileFramework.Utility;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace Module.MieFatture
{
    public class FattureListaViewModel : ContentPageViewModelBase<FattureListaPage>
    {
        List<Fattura> _risultatoRicerca;
        bool _showCustomer;
        public bool AdminMode { get; private set; }
        public FattureListaViewModel(FattureListaPage page) : base(page)
        {
            SearchList = new ObservableCollection<InvoiceListItem>();
        }
        public ObservableCollection<InvoiceListItem> SearchList
        {
            get;
            set;
        }
        /// <summary>
        /// Lista di fatture filtrata in base ai parametri di ricerca.
        /// </summary>
        public List<Fattura> RisultatoRicerca
        {
            get { return _risultatoRicerca; }
            internal set
            {
                _risultatoRicerca = value;

                // Clearing first makes each assignment replace the previous rows instead of
                // appending to them. A null value throws at the foreach only after the clear, so
                // the list is left empty.
                SearchList.Clear();

                foreach (var item in _risultatoRicerca)
                {
                    // ShowCustomer is read once per row here. Changing it later does not update
                    // existing rows, because each InvoiceListItem keeps its own copy with a
                    // private setter.
                    SearchList.Add(new InvoiceListItem(ShowCustomer) { Entity = item, ParentViewModel = this });
                }
            }
        }
        /// <summary>
        /// Contiene informazioni per vedere/nascondere alcune colonna durante la visualizzazione delle fatture.
        /// </summary>
        public bool ShowCustomer { get { return _showCustomer; } set { _showCustomer = value; OnPropertyChanged(nameof(ShowCustomer)); } }

        internal void DownloadFattura(Fattura fattura)
        {
            // Both arguments to PlatformSwitch are the same path: the download folder joined with
            // the invoice's customer code. This groups downloaded files in one subfolder per
            // customer.
            string percorsoCompleto = AppEngine.PlatformSwitch(Path.Combine(appEngine.FileHelper.GetDownloadFolder, fattura.CodiceCliente), Path.Combine(appEngine.FileHelper.GetDownloadFolder, fattura.CodiceCliente));
            // The returned operation is not awaited here. Errors come back through
            // DocumentErrorCallBack.
            DocumentFattura.Instance.DownloadAndOpenAsync(fattura.DocumentCode, fattura.DocumentAnno, fattura.DocumentEnteEmittente, percorsoCompleto, DocumentErrorCallBack);
        }

        /// <summary>
        /// The invoice argument is not used. The method only shows an alert with the page title and
        /// a translated message.
        /// </summary>
        internal void DoPagamento(Fattura fattura)
        {

            Acr.UserDialogs.UserDialogs.Instance.Alert(new Acr.UserDialogs.AlertConfig()
                                                       .SetTitle(Title)
                                                       .SetMessage(I18n.Translate("TEXT_FUNZIONE_NON_DISPONIBILE"))
                                                       .SetOkText(I18n.Translate("BUTTON_CHIUDI")));
        }

        internal void DoSegnalazione(Fattura fattura)
        {
            // The subject is the translated prefix, a space and the invoice number. For example, a
            // prefix P and number 123 give "P 123".
            string dati = I18n.Translate("Fatture_TEXT_OBJECT_RECLAMI") + " " + fattura.Numero;

            DinamicRunModuleOptions options = new DinamicRunModuleOptions();
            // The subject is passed under the map key "object" to the module opened by navigating
            // to RichiesteReclamiService.NAME.
            options.AddMapValue("object", dati);

            appEngine.Navigation.GoTo(RichiesteReclamiService.NAME, options);
        }

        /// <summary>
        /// The response is not inspected, so every download error shows the same translated alert.
        /// </summary>
        void DocumentErrorCallBack(HttpEngineResponse<GetFatturaDataJsonResponse> result)
        {
            Acr.UserDialogs.UserDialogs.Instance.Alert(new Acr.UserDialogs.AlertConfig()
                                                       .SetTitle(Title)
                                                       .SetMessage(I18n.Translate("TEXT_ERRORE_DOCUMENTO"))
                                                       .SetOkText(I18n.Translate("BUTTON_CHIUDI")));
        }
    }

    public class InvoiceListItem : EntityListItemVieModel<Fattura, FattureListaViewModel>
    {
        public bool ShowCustomer { get; private set; }

        public InvoiceListItem(bool showCustomer)
        {
            ShowCustomer = showCustomer;
            OnPropertyChanged(nameof(ShowCustomer));
        }
        public string Numero { get { return Entity.Numero; } }
        public System.DateTime Data { get { return Entity.Data; } }
        public System.DateTime Scadenza { get { return Entity.DataScadenza; } }
        /// <summary>
        /// Amounts are exposed as strings already formatted by FormatHelper.CurrencyFormat.
        /// </summary>
        public string Importo { get { return FormatHelper.CurrencyFormat(Entity.Importo); } }
        public string DaSaldare { get { return FormatHelper.CurrencyFormat(Entity.ImportoDaSaldare); } }
        public string CodiceCliente { get { return Entity.CodiceCliente; } }
        public string RagioneSocialeCliente { get { return Entity.RagioneSocialeCliente; } }
        public string StatoFatturaDescrizione
        {
            get
            {
                // Entity.Stato is an int and is compared against StatoFattura values cast to int.
                // Any other value falls back to "Stato: " plus the raw number, so 7 gives "Stato:
                // 7".
                switch (Entity.Stato)
                {
                    case (int)StatoFattura.DaPagare:
                        return I18n.Translate("FATTURA_STATO_NONSALDATA");
                    case (int)StatoFattura.Pagata:
                        return I18n.Translate("FATTURA_STATO_SALDATA");
                    case (int)StatoFattura.Scaduta:
                        return I18n.Translate("FATTURA_STATO_SCADUTA");
                    default:
                        return string.Concat("Stato: ", Entity.Stato);
                }
            }
        }
        public Xamarin.Forms.Color StatoFatturaColore
        {
            get
            {
                // The colour follows the same cases as the label: DaPagare and unknown states are
                // black, Pagata is green and Scaduta is red.
                switch (Entity.Stato)
                {
                    case (int)StatoFattura.DaPagare:
                        return Xamarin.Forms.Color.Black;
                    case (int)StatoFattura.Pagata:
                        return Xamarin.Forms.Color.Green;
                    case (int)StatoFattura.Scaduta:
                        return Xamarin.Forms.Color.Red;
                    default:
                        return Xamarin.Forms.Color.Black;
                }
            }
        }
    }
}
