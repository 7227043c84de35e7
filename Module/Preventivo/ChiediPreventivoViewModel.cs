/*
 * Backs the quote-request page. The user picks a customer through a search modal and a product
 * from a picker, and enters a quantity and a delivery date. RequestCommand then checks the input
 * and posts a CreaPreventivoJsonRequest to the server. Product names and the selected index live
 * in PickerSupportProdotti, which also maps the index back to the product code. A callback handles
 * the server reply: on success it shows the new quote code and navigates back; otherwise it shows
 * the error message and an alert. A loading dialog covers the call.
 */
using Acr.UserDialogs;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Localization;
using Module.Common.Data.Anagrafiche;
using Module.FormUtility;
using Module.Page.Clienti;
using MobileFramework.Http;
using Module.Preventivo.Data;
using System;
using MobileFramework.Utility;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Module.Preventivo
{
    public class ChiediPreventivoViewModel : ContentPageViewModelBase<ChiediPreventivoPage>, UseCustomerSearchFilter
    {

        private string _customerCode;
        private bool _enableCustomer;
        private bool _visibleCustomer;
        private Command _openCustomerSeachModalCommand;
        private string _quantitaRichiesta;
        private DateTime _dataConsegna;
        private Command _requestCommand;

        /// <summary>
        /// Holds both the product names shown in the picker and the selected index; ProductList and
        /// ProdottoSelectedIndex only forward to it.
        /// </summary>
        public PickerSupportProdotti ProdottiPickerSupport = new PickerSupportProdotti(false);

        public ChiediPreventivoViewModel(ChiediPreventivoPage page) : base(page)
        {
        }

        #region Public property

        public string CustomerCode
        {
            get
            {
                return _customerCode;
            }
            set
            {
                _customerCode = value;
                OnPropertyChanged(nameof(CustomerCode));
            }
        }

        public bool IsCustomerEnabled
        {
            get
            {
                return _enableCustomer;
            }
            set
            {
                _enableCustomer = value;
                OnPropertyChanged(nameof(IsCustomerEnabled));
            }
        }

        public bool IsCustomerVisible
        {
            get
            {
                return _visibleCustomer;
            }
            set
            {
                _visibleCustomer = value;
                OnPropertyChanged(nameof(IsCustomerVisible));
            }
        }

        /// <summary>
        /// Auto-properties with no change notification, so bindings are not told when these values
        /// change.
        /// </summary>
        public bool CustomerSearchModalOpened { get; set; }

        public ICustomerListItem CustomerObject { get; set; }

        public Command OpenCustomerSeachModalCommand
        {
            get
            {
                // Created on first access and then cached, so bindings always get the same Command
                // instance.
                return _openCustomerSeachModalCommand ?? (_openCustomerSeachModalCommand = new Command(() =>
                {
                    CustomerSearchFilterModal.Open(this);
                }));
            }
        }

        public bool FlagAbilitaConsegna { get; set; }

        public string QuantitaRichiesta
        {
            get
            {
                return _quantitaRichiesta;
            }
            set
            {
                _quantitaRichiesta = value;
                OnPropertyChanged(nameof(QuantitaRichiesta));
            }
        }

        public DateTime DataConsegna
        {
            get
            {
                return _dataConsegna;
            }
            set
            {
                _dataConsegna = value;
                OnPropertyChanged(nameof(DataConsegna));
            }
        }

        public List<string> ProductList { get { return ProdottiPickerSupport.Items; } }

        /// <summary>
        /// The setter raises change notification itself because the picker support object, not this
        /// view model, stores the value.
        /// </summary>
        public int ProdottoSelectedIndex { get { return ProdottiPickerSupport.AttributeSelectedIndex; } set { ProdottiPickerSupport.AttributeSelectedIndex = value; OnPropertyChanged(nameof(ProdottoSelectedIndex)); } }

        public Command RequestCommand
        {
            get
            {
                return _requestCommand ?? (_requestCommand = new Command(async () =>
                {
                    await ExecuteRequestCommand();
                }));
            }
        }

        #endregion
        #region Private method


        /// <summary>
        /// Validation reports through MessageLabel and returns early, so only input that passes
        /// both checks reaches the server call.
        /// </summary>
        private async Task ExecuteRequestCommand()
        {
            MessageLabel = "";
            var quantita = 0;
            try
            {
                // If the conversion turns "12" into 12, the field is rewritten as "12". A failure
                // clears the field and leaves quantita at 0, which the quantity check then
                // rejects.
                quantita = (int)FormatHelper.ConvertInvariant(QuantitaRichiesta, 0);
                QuantitaRichiesta = Convert.ToString(quantita);
            }
            catch (Exception e)
            {
                QuantitaRichiesta = "";
                Logger.Instance.Error("Error converting number", e, false);
            }


            // The product check runs first, so with no product and no quantity only the product
            // message is shown.
            if (ProdottoSelectedIndex < 0)
            {
                MessageLabel = I18n.Translate("TEXT_PRODOTTO_NON_VALIDO");
                return;
            }

            if (quantita <= 0)
            {
                MessageLabel = I18n.Translate("TEXT_QUANTITA_NON_VALIDA");
                return;
            }

            var chiediPreventivo = new CreaPreventivoJsonRequest();
            chiediPreventivo.CodiceCliente = CustomerCode;
            // The index is non-negative here, and the picker support maps it to the source product
            // to get its code.
            chiediPreventivo.CodiceProdotto = ProdottiPickerSupport.SourceElementAt(ProdottoSelectedIndex).Codice;
            chiediPreventivo.Quantita = quantita;
            // The date is sent as text in the framework's result-date format, not as a DateTime
            // value.
            chiediPreventivo.DataOrdine = DataConsegna.ToStringResDataFramework();

            // The callback runs with the server result. Both branches show an alert, but only the
            // success branch navigates back, from the alert's OK action.
            var request = appEngine.HttpRequest<CreaPreventivoJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Order.CreaPreventivo", null)).DoPostAsync(chiediPreventivo, result =>
            {
                if (result.IsValid)
                {
                    Logger.Instance.Info("Creation 'Preventivo' with success!");
                    UserDialogs.Instance.Alert(new AlertConfig()
                                                       .SetTitle(I18n.Translate("TITLE_ALERT_CHIEDI_PREVENTIVO"))
                                                       .SetMessage(I18n.Translate("TEXT_NUOVO_PREVENTIVO") + "\n" + result.ResponseData.CodicePreventivo)
                                                       .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                                                       .SetAction(() =>
                                                       {
                                                           appEngine.Navigation.GoBack(false);
                                                       }));
                }
                else
                {
                    // The server message is shown inline as well as the generic error alert. There
                    // is no navigation here, so the user stays on the page and can retry.
                    MessageLabel = result.Message;
                    UserDialogs.Instance.Alert(new AlertConfig()
                                               .SetTitle(I18n.Translate("TITLE_ALERT_CHIEDI_PREVENTIVO"))
                                               .SetMessage(I18n.Translate("TEXT_ERRORE_PREVENTIVO"))
                                               .SetOkText(I18n.Translate("BUTTON_INDIETRO")));
                }
            });
            // The posting task is handed to the loading dialog helper rather than awaited here.
            DialogHelper.Instance.StartTaskWithLoadingDialog(request);

        }

        #endregion
    }
}
