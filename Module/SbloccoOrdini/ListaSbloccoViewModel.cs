/*
 * Holds the state behind the blocked-orders list. LoadData posts the filter to the server, keeps
 * the returned orders and rebuilds SearchList from them, one row item per order. Each row item
 * also gets a reference back to this model. The page calls LoadData once, and
 * CheckRisultatoToDelete on each appearance. NumeroOrdiniEstratti carries the shown count and
 * raises a change notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Module.Common.Data;
using Module.SbloccoOrdini.Data;

using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Localization;

using Acr.UserDialogs;

using Xamarin.Forms;

namespace Module.SbloccoOrdini
{
    public class ListaSbloccoViewModel : ContentPageViewModelBase<ListaSbloccoPage>
    {
        /// <summary>
        /// Raw orders from the server; SearchList holds the row wrappers that are actually
        /// displayed.
        /// </summary>
        private List<OrdineBloccato> _risultatoRicerca;
        public ObservableCollection<LockedOrderListItem> SearchList { get; set; }

        readonly private RecuperaOrdiniBloccatiJsonRequest Filter;
        public ListaSbloccoViewModel(ListaSbloccoPage page, RecuperaOrdiniBloccatiJsonRequest filter) : base(page)
        {
            Filter = filter;
            SearchList = new ObservableCollection<LockedOrderListItem>();
        }

        public List<OrdineBloccato> RisultatoRicerca
        {
            get { return _risultatoRicerca; }
            // Each assignment clears SearchList and adds one new row per order. A null value would
            // fail here because the loop enumerates it.
            internal set
            {
                _risultatoRicerca = value;
                SearchList.Clear();
                foreach (OrdineBloccato ordine in _risultatoRicerca)
                {
                    SearchList.Add(new LockedOrderListItem(ordine, this));
                }
            }
        }
        /// <summary>
        /// Flagged rows are gathered first and removed afterwards, because removing from the
        /// collection while enumerating it would throw. For example, 5 rows with 2 flagged leave 3
        /// rows and set NumeroOrdiniEstratti to 3. RisultatoRicerca still keeps the removed orders.
        /// </summary>
        public void CheckRisultatoToDelete()
        {
            List<LockedOrderListItem> toBeRemoved = new List<LockedOrderListItem>();
            foreach (LockedOrderListItem item in SearchList)
            {
                if(item.IsToDelete)
                    toBeRemoved.Add(item);
            }
            if (toBeRemoved.Count > 0)
            {
                foreach (LockedOrderListItem item in toBeRemoved)
                {
                    SearchList.Remove(item);
                }
                // The count is reassigned only when a row was actually removed, so no change
                // notification fires otherwise.
                NumeroOrdiniEstratti = SearchList.Count;
            }
        }

        internal void LoadData()
        {
            AppEngine.BeginAsyncAction(() =>
            {
                // Builds the endpoint URL from the configured server. The request posts Filter
                // while a loading dialog stays up.
                var request = appEngine.HttpRequest<RecuperaOrdiniBloccatiJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Order.RecuperaOrdiniDaSbloccare"));
                DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(Filter, (result) =>
                {
                    // On failure the server's message is shown, and closing the alert navigates
                    // back, so the page is never left empty after an error.
                    if (!result.IsValid)
                    {
                        Logger.Instance.Error("Error loading 'OrdiniDaSbloccare' data");
                        UserDialogs.Instance.Alert(new AlertConfig()
                                                    .SetTitle(page.Title)
                                                    .SetMessage(result.Message)
                                                    .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                                                    .SetAction(() => page.GoBack()));
                        return;
                    }

                    Logger.Instance.Info($"'OrdiniDaSbloccare', data loaded with success!");

                    // An empty result also closes the page after the alert, instead of showing an
                    // empty list.
                    if (result.ResponseData.Data.Count == 0)
                    {
                        UserDialogs.Instance.Alert(new AlertConfig()
                                                    .SetTitle(page.Title)
                                                    .SetMessage(I18n.Translate("TEXT_NESSUN_RECORD_ESTRATTO"))
                                                    .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                                                    .SetAction(() => page.GoBack()));
                        return;
                    }

                    // The list is rebuilt before the count is set, so the count matches the rows
                    // the bound list displays.
                    RisultatoRicerca = result.ResponseData.Data;

                    NumeroOrdiniEstratti = result.ResponseData.Data.Count;

                }));
            });
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public int NumeroOrdiniEstratti
        {
            get { return _numeroOrdiniEstratti; }
            set
            {
                _numeroOrdiniEstratti = value;
                OnPropertyChanged("NumeroOrdiniEstratti");
            }
        }
        private int _numeroOrdiniEstratti;
    }
}
