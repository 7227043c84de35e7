/*
 * Loads the orders that match a filter from the server and shows them as a bound list of row view
 * models. LoadData starts RecuperaOrdini in the background, which posts Filter under a loading
 * dialog. On success the result is assigned to RisultatoRicerca on the main thread, and its setter
 * rebuilds SearchList. An empty or failed response instead shows an alert whose OK button closes
 * the page. DoSegnalazione opens the complaints module prefilled with the chosen order's number.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Engine.Module;
using MobileFramework.Forms.Utility.ListView;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Http;
using MobileFramework.Localization;
using MobileFramework.Utility;
using Module.Richieste;
using Module.TracciaOrdini.Data;
using Xamarin.Forms;

namespace Module.TracciaOrdini
{
    public class ListaOrdiniViewModel : ContentPageViewModelBase<ListaOrdiniPage>
    {
        /// <summary>
        /// Posted unchanged as the request body on every load.
        /// </summary>
        readonly RecuperaOrdiniJsonRequest Filter;

        bool _showCustomer;

        List<Ordine> _risultatoRicerca;

        /// <summary>
        /// ShowCustomer is set here so that rows built later by RisultatoRicerca take this value.
        /// </summary>
        public ListaOrdiniViewModel(ListaOrdiniPage page, RecuperaOrdiniJsonRequest filter, bool showCustomer) : base(page)
        {
            this.Filter = filter;
            SearchList = new ObservableCollection<OrderListItem>();
            ShowCustomer = showCustomer;
        }


        public bool ShowCustomer
        {
            get { return _showCustomer; }
            // Rows copy the flag when they are built, so changing it later does not update rows
            // already in SearchList.
            set
            {
                _showCustomer = value;
                OnPropertyChanged(nameof(ShowCustomer));
            }
        }

        public ObservableCollection<OrderListItem> SearchList { get; set; }

        public List<Ordine> RisultatoRicerca
        {
            get { return _risultatoRicerca; }
            // Clearing first keeps the list to exactly one row per order in the latest result. A
            // null value would throw in the foreach after the list is already cleared.
            internal set
            {
                _risultatoRicerca = value;
                SearchList.Clear();
                foreach (var x in _risultatoRicerca)
                    SearchList.Add(new OrderListItem(ShowCustomer) { Entity = x, ParentViewModel = this });
            }
        }

        /// <summary>
        /// This is the entry point for loading. The request runs through BeginAsyncAction rather
        /// than on the caller's thread.
        /// </summary>
        internal void LoadData()
        {
            AppEngine.BeginAsyncAction(RecuperaOrdini);
        }

        void RecuperaOrdini()
        {
            // The endpoint URL comes from the configured server, built from the key
            // "Order.RecuperaOrdini".
            var request = appEngine.HttpRequest<RecuperaOrdiniJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Order.RecuperaOrdini"));
            DialogHelper.Instance.StartTaskWithLoadingDialog(
                       request.DoPostAsync(Filter, result =>
                       {
                           if (result.IsValid)
                           {
                               Logger.Instance.Info("'RecuperaOrdini', data loaded with success!");
                               // No orders found: SearchList keeps its previous contents, and
                               // closing the alert navigates back.
                               if (result.ResponseData.Data.Count == 0)
                               {
                                   Acr.UserDialogs.UserDialogs.Instance.Alert(new AlertConfig()
                                        .SetTitle(page.Title)
                                        .SetMessage(I18n.Translate("TEXT_NESSUN_RECORD_ESTRATTO"))
                                        .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                                        .SetAction(() => page.GoBack())
                                    );
                                   return;
                               }

                               // Assigning the property, not the field, is what refills
                               // SearchList, on the main thread because the list is bound.
                               AppEngine.BeginInvokeOnMainThread(() => RisultatoRicerca = result.ResponseData.Data);
                           }
                           else
                           {
                               // The alert shows the server's own message, and the page closes
                               // when the user dismisses it.
                               Logger.Instance.Error("Error loading 'RecuperaOrdini' data");
                               Acr.UserDialogs.UserDialogs.Instance.Alert(new AlertConfig()
                                        .SetTitle(page.Title)
                                        .SetMessage(result.Message)
                                        .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                                        .SetAction(() => page.GoBack())
                                    );
                           }
                       })
                );
        }

        internal void DoSegnalazione(Ordine ordine)
        {
            // The subject is the translated prefix, a space, then the order number, for example
            // "<prefix> 12345".
            var description = $"{I18n.Translate("TracciaOrdini_TEXT_OBJECT_RECLAMI")} {ordine.NumeroOrdine}";
            var options = new DinamicRunModuleOptions();
            // The complaints module receives the subject under the key "object".
            options.AddMapValue("object", description);
            this.appEngine.Navigation.GoTo(RichiesteReclamiService.NAME, options);
           
        }
    }
}
