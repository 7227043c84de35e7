/*
 * Shows a list of invoice search results through a FattureListaViewModel, which is both the page's
 * binding context and the value returned by ViewModel, and receives the admin flag and the
 * results.
 */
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

        public FattureListaPage(List<Fattura> risultatoRicerca, bool adminMode)
		{
			InitializeComponent();

			this.BindingContext = this.vm = new FattureListaViewModel(this);

			listaRicerca.ItemTapped += OnItemTapped;

			// Set before the results: each row takes the customer flag when it is built.
			vm.ShowCustomer = adminMode;

			vm.RisultatoRicerca = risultatoRicerca;
		}

		public FattureListaViewModel ViewModel
		{
			get { return vm; }
		}

		void OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (e.Item == null)
			{
				return;
			}

			((ListView)sender).SelectedItem = null;
		}
	}
}
