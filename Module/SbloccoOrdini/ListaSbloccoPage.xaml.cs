/*
 * Shows the blocked orders returned for a given filter request in a list. The constructor builds
 * the view model and binds it, then wires the list's events. Data is loaded only on the first
 * appearance, and each later appearance drops rows that have been flagged for deletion.
 */
using MobileFramework.Engine;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MobileFramework.Engine.Helper;
using MobileFramework.Http;
using MobileFramework.Forms.ViewModel;

using Module.SbloccoOrdini.Data;
using MobileFramework.Forms;

namespace Module.SbloccoOrdini
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaSbloccoPage : ContentPageEngine
    {
        private readonly ListaSbloccoViewModel vm;

        public ListaSbloccoPage(RecuperaOrdiniBloccatiJsonRequest filter)
        {
            // The view model is created and bound before InitializeComponent, so the XAML bindings
            // find it as soon as the controls are built.
            BindingContext = vm = new ListaSbloccoViewModel(this, filter);
            InitializeComponent();
            listaRicerca.ItemSelected += OnItemSelected;
            listaRicerca.ItemTapped += OnItemTapped;
        }

        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Nothing was tapped, so there is no selection to clear.
            if (e.Item == null)
            {
                return;
            }

            // deselect row
            var mylist = (ListView)sender;
            // Clearing the selection stops the tapped row from staying highlighted.
            mylist.SelectedItem = null;
        }

        protected override void OnAppearingFirstTime()
        {            
            vm.LoadData();
            base.OnAppearingFirstTime();
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, so rows flagged while the user was away are removed when
            // the page is shown again.
            vm.CheckRisultatoToDelete();
            base.OnAppearing();
        }
    }
}
