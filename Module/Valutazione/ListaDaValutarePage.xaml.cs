/*
 * Shows the search result as a list and, through its view model, opens the rating modal for a
 * tapped order.
 */
using Module.Valutazione.Data;
using MobileFramework.Forms;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Module.Valutazione
{
    public partial class ListaDaValutarePage : ContentPageEngine
    {
        readonly ListaDaValutareViewModel vm;

        public ListaDaValutarePage()
        {
            this.BindingContext = vm = new ListaDaValutareViewModel(this);
            InitializeComponent();
            this.listaRicerca.ItemTapped += OnItemTapped;
        }

        /// <summary>
        /// Used after a search. The list is filled last, once the view model and the tap handler
        /// are in place.
        /// </summary>
        public ListaDaValutarePage(List<OrdineDaValutare> risultatoRicerca)
        {
            InitializeComponent();
            this.BindingContext = vm = new ListaDaValutareViewModel(this);
            this.listaRicerca.ItemTapped += OnItemTapped;
            vm.RisultatoRicerca = risultatoRicerca;
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A tap that carries no item is ignored.
            if (e.Item == null) return;
            var item = (EvaluationOrderListItem)e.Item;
            // Compares by reference with the shared NotValued level. An order already rated here
            // is not opened again, so tapping it does nothing.
            if (item.Evaluetion == EvaluetionHandler.Instance.NotValued)
            {
                vm.EffettuaValutazione(item);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
