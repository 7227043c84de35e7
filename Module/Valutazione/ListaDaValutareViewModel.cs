/*
 * Keeps the rows for the result page. Assigning RisultatoRicerca rebuilds SearchList, and
 * EffettuaValutazione opens the rating modal for one row.
 */
using MobileFramework.Engine;
using MobileFramework.Forms.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Module.Valutazione.Data;

namespace Module.Valutazione
{
    public class ListaDaValutareViewModel : ContentPageViewModelBase<ListaDaValutarePage>
    {
        private List<OrdineDaValutare> _risultatoRicerca;

        public ListaDaValutareViewModel(ListaDaValutarePage page) : base(page)
        {
            SearchList = new ObservableCollection<EvaluationOrderListItem>();
        }

        public ObservableCollection<EvaluationOrderListItem> SearchList { get; set; }

        public List<OrdineDaValutare> RisultatoRicerca
        {
            get
            {
                return this._risultatoRicerca;
            }
            // Clears SearchList and refills it with a fresh row per order, so ratings held by the
            // earlier rows are dropped. The value must not be null, because the foreach would
            // throw.
            internal set
            {
                this._risultatoRicerca = value;
                SearchList.Clear();
                foreach (var item in this._risultatoRicerca)
                {
                    SearchList.Add(new EvaluationOrderListItem(item));
                }
            }
        }

        internal void EffettuaValutazione(EvaluationOrderListItem item)
        {
            // The modal gets the row itself, so a recorded rating updates this list. It also gets
            // the page, whose title it uses for its alerts.
            AppEngine.Instance.Navigation.ModalOpen(() =>
            {
                return new ValutazioneModal(item, this.page);
            }, true);
        }
    }
}
