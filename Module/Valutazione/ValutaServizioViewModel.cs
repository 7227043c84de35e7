/*
 * Drives the search form: it holds the customer code and the date range, and SearchCommand posts
 * them to the order service. A non-empty result navigates to ListaDaValutarePage with the orders.
 * An empty result shows an alert and stays on the form. A failed call puts the server message into
 * MessageLabel, which the page clears when it appears again.
 */
using Acr.UserDialogs;
using Module.Valutazione.Data;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Engine.Utility;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Http;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Module.Resources;
using MobileFramework.Localization;

namespace Module.Valutazione
{
    public class ValutaServizioViewModel : ContentPageViewModelBase<ValutaServizioPage>
    {
        private string _customerCode;
        private DateTime _searchDateFrom;
        private DateTime _searchDateTo;

        public ObservableCollection<EvaluationOrderListItem> OrderList;

        public ValutaServizioViewModel(ValutaServizioPage page) : base(page)
        {
            OrderList = new ObservableCollection<EvaluationOrderListItem>();
        }

        public string CustomerCode
        {
            get
            {
                return this._customerCode;
            }
            set
            {
                this._customerCode = value;
                this.OnPropertyChanged(nameof(CustomerCode));
            }
        }

        public DateTime SearchDateFrom
        {

            set
            {
                this._searchDateFrom = value;
                this.OnPropertyChanged(nameof(SearchDateFrom));
            }
            get
            {
                return this._searchDateFrom;
            }
        }

        public DateTime SearchDateTo
        {

            set
            {
                this._searchDateTo = value;
                this.OnPropertyChanged(nameof(SearchDateTo));
            }
            get
            {
                return this._searchDateTo;
            }
        }

        #region "SearchCommand"

        private Command _SearchCommand;

        /// <summary>
        /// Created on first read and then reused, so every binding gets the same instance.
        /// </summary>
        public Command SearchCommand =>
            this._SearchCommand ?? (this._SearchCommand = new Command(() => this._executeSearch()));

        private void _executeSearch()
        {
            // All the work runs inside BeginAsyncAction, including building the request from the
            // current property values.
            AppEngine.BeginAsyncAction(() =>
            {
                var data = new RecuperaOrdiniDaValutareJsonRequest();

                // Each Check call receives a setter for one request field. The dates are passed in
                // as DateTime and are stored in the string fields.
                Check.IsNotNullOrWhiteSpace(this.CustomerCode, x => data.CodiceCliente = x);
                Check.IsNotNullAndFormatRS3Framework(this.SearchDateFrom, x => data.DataOrdineDal = x);
                Check.IsNotNullAndFormatRS3Framework(this.SearchDateTo, x => data.DataOrdineAl = x);

                var request = this.appEngine.HttpRequest<RecuperaOrdiniDaValutareJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Order.RecuperaOrdiniDaValutare"));

                // The post task is handed to DialogHelper, and the callback below handles both
                // outcomes.
                DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(
                    data,
                    result =>
                    {
                        if (result.IsValid)
                        {
                            // With zero orders, an alert is shown and no navigation happens. Data
                            // is read without a null check, so a valid response is expected to
                            // carry a list.
                            if(result.ResponseData.Data.Count == 0)
                            {
                                UserDialogs.Instance.Alert(new AlertConfig()
                                    .SetTitle(this.page.Title)
                                    .SetMessage(I18n.Translate("TEXT_NESSUN_RECORD_ESTRATTO"))
                                    .SetOkText(I18n.Translate("BUTTON_CHIUDI")));

                                return;
                            }

                            // Navigation is marshalled onto the main thread, since the callback is
                            // not assumed to run there.
                            AppEngine.BeginInvokeOnMainThread(() =>
                            {
                                this.appEngine.Navigation.GoTo(() => new ListaDaValutarePage(result.ResponseData.Data));
                            });
                        }
                        else
                        {
                            // MessageLabel, from the base view model, shows the failure text on
                            // the form.
                            this.MessageLabel = result.Message;
                        }
                    }));
            });
        }
        #endregion //"SearchCommand"
    }
}
