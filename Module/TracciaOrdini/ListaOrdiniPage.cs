/*
 * Page listing orders. It builds its view model from the search filter and the showCustomer flag,
 * loads data only the first time it appears, and opens a DettaglioOrdinePage for the tapped order.
 */
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Forms;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Localization;
using Module.TracciaOrdini.Data;
using Xamarin.Forms;

namespace Module.TracciaOrdini
{
    public partial class ListaOrdiniPage : ContentPageEngine
    {
        ListaOrdiniViewModel vm;


        ListaOrdiniPage() { }
        public ListaOrdiniPage(RecuperaOrdiniJsonRequest filter, bool showCustomer) {

            BindingContext = vm = new ListaOrdiniViewModel(this, filter, showCustomer);
            InitializeComponent();
            // listaRicerca comes from InitializeComponent, so the handler can only be attached
            // after it.
            listaRicerca.ItemTapped += OnItemTapped;
            vm.ShowCustomer = showCustomer;
        }

        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps with no item are ignored.
            if (e.Item == null) return;
            // The tapped item is cast to OrderListItem, and navigation runs on the main thread.
            AppEngine.BeginInvokeOnMainThread(delegate { appEngine.Navigation.GoTo(() => new DettaglioOrdinePage((OrderListItem)e.Item)); });
        }

        protected override void OnAppearingFirstTime()
        {
            // Loading here rather than in OnAppearing avoids reloading on each return.
            vm.LoadData();
            base.OnAppearingFirstTime();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
