using System.Collections.Generic;
using Module.Fatture.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileFramework.Forms;

namespace Module.MieFatture
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FattureListaPage : ContentPageEngine
	{
		readonly FattureListaViewModel vm;

		public FattureListaPage()
		{
			
		}

        /// <summary>
        /// Only this constructor loads the XAML and view model; the parameterless one leaves
        /// ViewModel null.
        /// </summary>
        public FattureListaPage(List<Fattura> risultatoRicerca, bool adminMode)
		{
			InitializeComponent();

			this.BindingContext = this.vm = new FattureListaViewModel(this);

			listaRicerca.ItemTapped += OnItemTapped;

			vm.RisultatoRicerca = risultatoRicerca;

			// Set after the results so the customer column follows the admin flag.
			vm.ShowCustomer = adminMode;
		}

		public FattureListaViewModel ViewModel
		{
			get { return vm; }
		}

		void OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			// Clearing the selection raises ItemTapped again with a null item; this return stops
			// that loop.
			if (e.Item == null)
			{
				return;
			}

			((ListView)sender).SelectedItem = null;
		}
	}
}
