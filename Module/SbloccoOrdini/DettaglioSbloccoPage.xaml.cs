/*
 * Builds the detail page for a locked order by binding a new view model to the page, hooking the
 * detail list's selection and tap events, and then loading the chosen list item and its order into
 * the view model, including order number, date and customer code.
 */
using MobileFramework.Config;
using MobileFramework.Localization;
using MobileFramework.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Module.SbloccoOrdini.Data;

namespace Module.SbloccoOrdini
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DettaglioSbloccoPage : ContentPageEngine
	{
        private readonly DettaglioSbloccoViewModel vm;

        /// <summary>
        /// Costruttore della pagina 
        /// </summary>
        /// <param name="item">input di selezione della criteria</param>
        /// <param name="dettaglio">elemento correlato alla selezione</param>
        public DettaglioSbloccoPage (LockedOrderListItem item, OrdineBloccato dettaglio)
		{
			// The view model is bound before the XAML loads, so bindings see it as soon as they
			// are created.
			BindingContext = vm = new DettaglioSbloccoViewModel(this);

			InitializeComponent();
            // listaDettaglio exists only after InitializeComponent, so handlers are attached here.
            listaDettaglio.ItemSelected += OnItemSelected;
            listaDettaglio.ItemTapped += OnItemTapped;

            vm.RisultatoRicerca(item, dettaglio);
            vm.OrdineNumero = dettaglio.NumeroOrdine;
            vm.OrdineData = dettaglio.DataOrdine;
            vm.CodiceCliente = dettaglio.CodiceCliente;
        }
        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
        /// <summary>
        /// A tap with no item is ignored; otherwise the selection is cleared so the row does not
        /// stay highlighted.
        /// </summary>
        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;

            ((ListView)sender).SelectedItem = null; // de-select the row
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
