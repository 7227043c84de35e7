/*
 * Modal page that lists destinations supplied by the caller and returns the chosen one to the
 * opener. Unlike the customer modal it sends no request. Open passes the list, the constructor
 * loads it into the view model's SearchList, and a tap writes DestinationCode and
 * DestinationObject to the UseDestinationList opener before closing. DestinationListModalOpened is
 * true while the modal is open; on close it is set false and localization is reset.
 */
using System.Collections.Generic;
using MvvmHelpers;
using MobileFramework.Forms.ViewModel;
using Xamarin.Forms;
using MobileFramework.Localization;
using Module.Resources;
using MobileFramework.Forms;
using MobileFramework.Engine;
using MobileFramework.Http;
using MobileFramework.Config;


using Module.Common.Data.Anagrafiche;

namespace Module.Page.Destinazioni
{
    public partial class DestinationListModal : ContentPageModalEngine
    {
        private UseDestinationList vmParent;
        private DestinationListModalViewModel vm;
        /// <summary>
        /// destinationList must be non-null, because the RisultatoRicerca setter iterates it.
        /// </summary>
        public static void Open(UseDestinationList vm, List<DestinationListItem> destinationList)
        {
            AppEngine.Instance.Navigation.ModalOpen(() => new DestinationListModal(vm, destinationList));
        }
        public DestinationListModal(UseDestinationList vmWithDestination, List<DestinationListItem> destinationList)
        {

            // Switched before the page is built; ExecuteChiudiCommand switches it back with null.
            I18n.TemporaryChangeLocalLocalizationCoordinate(typeof(Localization));
            BindingContext = vm = new DestinationListModalViewModel(this, vmWithDestination);
            InitializeComponent();
            vmParent = vmWithDestination;
            vmWithDestination.DestinationListModalOpened = true;

            // Must follow the creation of the view model; the setter adds each item to SearchList,
            // so three destinations give three entries.
            vm.RisultatoRicerca = destinationList;

            listaRicerca.ItemSelected += OnItemSelected;
        }
        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The null selection raised by clearing SelectedItem below fails this test and is
            // ignored.
            if (e.SelectedItem is DestinationListItem item)
            {
                //deseleziona l'item
                listaRicerca.SelectedItem = null;
                //setta il codice della destinazione nel viewmodel che ha richiamato la modale

                vmParent.DestinationCode = item.Codice;
                // The opener receives the same object that was tapped, typed as
                // IDestinationListItem.
                vmParent.DestinationObject = item;

                //chiude la modale
                vm.ExecuteChiudiCommand();
            }
        }

    }
    public class DestinationListModalViewModel : ContentPageViewModelBase<DestinationListModal>
    {
        internal UseDestinationList vmParent { get; set; }
        public DestinationListModalViewModel(DestinationListModal page, UseDestinationList vmWithDestination) : base(page)
        {
            SearchList = new System.Collections.ObjectModel.ObservableCollection<DestinationListItem>();
            vmParent = vmWithDestination;
        }

        public System.Collections.ObjectModel.ObservableCollection<DestinationListItem> SearchList { get; set; }

        private List<DestinationListItem> _risultatoRicerca;
        /// <summary>
        /// The setter clears SearchList and then adds every item; assigning null throws when the
        /// foreach runs.
        /// </summary>
        public List<DestinationListItem> RisultatoRicerca
        {
            get { return _risultatoRicerca; }
            internal set
            {
                _risultatoRicerca = value;
                SearchList.Clear();
                foreach (var item in _risultatoRicerca)
                {
                    SearchList.Add(item);
                }
            }
        }

        private Command _ChiudiCommand;
        public Command ChiudiCommand
        {
            get
            {
                return _ChiudiCommand ?? (_ChiudiCommand = new Command(() =>
                {

                    ExecuteChiudiCommand();
                }));
            }
        }

        /// <summary>
        /// Shared by ChiudiCommand and row selection; the close is started without being awaited.
        /// </summary>
        public void ExecuteChiudiCommand()
        {
            I18n.TemporaryChangeLocalLocalizationCoordinate(null);
            vmParent.DestinationListModalOpened = false;
            AppEngine.Instance.Navigation.ModalCloseAsync(null);
        }






    }
}
