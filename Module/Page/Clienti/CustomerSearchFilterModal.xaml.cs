/*
 * Modal page that searches customers by RagioneSociale and PartitaIva and hands the chosen one
 * back to the page that opened it. The opener implements UseCustomerSearchFilter; both the page
 * and its view model keep it, and CustomerSearchModalOpened is set true on open and false on
 * close. CercaCommand makes the view model post to Anagrafiche.RecuperaClientiAlt under a loading
 * dialog. Then, on the main thread, it either shows an alert or copies the results into
 * SearchList. Tapping a row writes its code and object to the opener and closes the modal, which
 * also resets the localization switched in the constructor.
 */
using System.Collections.Generic;
using MvvmHelpers;
using MobileFramework.Forms.ViewModel;
using Xamarin.Forms;
using MobileFramework.Localization;
using Module.Resources;
using MobileFramework.Forms;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Http;
using Acr.UserDialogs;
using MobileFramework.Config;

using Module.Common.Data.Anagrafiche;

namespace Module.Page.Clienti
{
    public partial class CustomerSearchFilterModal : ContentPageModalEngine
    {
        /// <summary>
        /// The opener; it receives the selected customer in OnItemSelected.
        /// </summary>
        private UseCustomerSearchFilter vmParent;
        private CustomerSearchFilterModalViewModel vm;
        /// <summary>
        /// Entry point for callers; ModalOpen gets a factory that builds the page for the given
        /// opener.
        /// </summary>
        public static void Open(UseCustomerSearchFilter vm)
        {
            AppEngine.Instance.Navigation.ModalOpen(() => new CustomerSearchFilterModal(vm));
        }
        public CustomerSearchFilterModal(UseCustomerSearchFilter vmWithCustomer)
        {
            // Switched before the view model and InitializeComponent run; ExecuteChiudiCommand
            // switches it back with null.
            I18n.TemporaryChangeLocalLocalizationCoordinate(typeof(Localization));
            BindingContext = vm = new CustomerSearchFilterModalViewModel(this, vmWithCustomer);
            InitializeComponent();
            vmParent = vmWithCustomer;
            // buttonSearch and listaRicerca are assigned by InitializeComponent, so these lines
            // must follow it.
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonSearch);
            vmWithCustomer.CustomerSearchModalOpened = true;
            listaRicerca.ItemSelected += OnItemSelected;
        }
        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with a null item, which
            // this pattern test skips.
            if (e.SelectedItem is CustomerListItem item)
            {
                //deseleziona l'item
                listaRicerca.SelectedItem = null;
                //setta il codice del cliente nel viewmodel che ha richiamato la modale

                vmParent.CustomerCode = item.CodiceCliente;
                
                // Code and object are both set before the close, so the opener has them by the
                // time CustomerSearchModalOpened turns false.
                vmParent.CustomerObject = item;
                
                //chiude la modale
                vm.ExecuteChiudiCommand();
            }
        }
        
    }
    /// <summary>
    /// Holds the filter inputs and the results for the modal, and raises change notifications for
    /// the two filter fields.
    /// </summary>
    public class CustomerSearchFilterModalViewModel : ContentPageViewModelBase<CustomerSearchFilterModal>
    {
        internal UseCustomerSearchFilter vmParent { get; set; }
        public CustomerSearchFilterModalViewModel(CustomerSearchFilterModal page, UseCustomerSearchFilter vmWithCustomer) : base(page)
        {
            SearchList = new System.Collections.ObjectModel.ObservableCollection<CustomerListItem>();
            vmParent = vmWithCustomer;
        }

        /// <summary>
        /// Guards against overlapping searches; the empty-filter exit and each branch of the reply
        /// handler set it back to false.
        /// </summary>
        private bool searchInProgress;

        private string _partitaIva;
        public string PartitaIva
        {
            get { return _partitaIva; }
            set
            {
                _partitaIva = value;
                OnPropertyChanged("PartitaIva");
            }
        }

        private string _ragioneSociale;
        public string RagioneSociale
        {
            get { return _ragioneSociale; }
            set
            {
                _ragioneSociale = value;
                OnPropertyChanged("RagioneSociale");
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<CustomerListItem> SearchList { get; set; }

        private List<CustomerListItem> _risultatoRicerca;
        /// <summary>
        /// Setting it replaces the contents of SearchList one item at a time; the value must not be
        /// null, because foreach over null throws.
        /// </summary>
        public List<CustomerListItem> RisultatoRicerca { 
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

        private Command _CercaCommand;
        public Command CercaCommand
        {
            get
            {
                // Created on first read and then reused.
                return _CercaCommand ?? (_CercaCommand = new Command(() => {
                    _executeCerca();
                }));
            }
        }

        
        /// <summary>
        /// The steps run in this order: guard, check the filters, clear old results, post, then
        /// handle the reply on the main thread.
        /// </summary>
        private void _executeCerca()
        {
            
            AppEngine.BeginAsyncAction(() =>
            {
                // Returns at once while a search is running, so repeated taps send only one
                // request.
                if(searchInProgress) {
                    return;
                }
                searchInProgress = true;
                // At least one filter must be non-blank; if both are empty or whitespace,
                // TEXT_NESSUN_FILTRO is shown and nothing is sent.
                if (string.IsNullOrWhiteSpace(RagioneSociale) && string.IsNullOrWhiteSpace(PartitaIva))
                {
                    UserDialogs.Instance.Alert(new AlertConfig()
                    .SetTitle(page.Title).SetMessage(I18n.Translate("TEXT_NESSUN_FILTRO")).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                    searchInProgress = false;
                    return;
                }
                // Old results are cleared before the request, so a failed or empty search leaves
                // the list empty.
                SearchList.Clear();
                
                // FlagAbilitaConsegna is read from the opener on each search.
                var request = new RecuperaClientiAltJsonRequest()
                {
                    RagioneSocialeCliente = RagioneSociale,
                    PartitaIvaCliente = PartitaIva,
                    FlagAbilitaConsegna = vmParent.FlagAbilitaConsegna
                };

                var http = appEngine.HttpRequest<RecuperaClientiJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Anagrafiche.RecuperaClientiAlt"));
                // The loading dialog wraps the post task and covers the request until it finishes.
                DialogHelper.Instance.StartTaskWithLoadingDialog(http.DoPostAsync(request, (result) =>
                        {
                           
                            // The handler touches SearchList and shows dialogs, so it is moved to
                            // the main thread.
                            AppEngine.BeginInvokeOnMainThread(() =>
                            {
                                if (result.IsValid)
                                {
                                    // A valid reply with zero rows is reported as
                                    // TEXT_NESSUN_RECORD_ESTRATTO instead of being assigned.
                                    if (result.ResponseData.Data.Count == 0)
                                    {
                                        searchInProgress = false;
                                        UserDialogs.Instance.Alert(new AlertConfig()
                                        .SetTitle(page.Title).SetMessage(I18n.Translate("TEXT_NESSUN_RECORD_ESTRATTO")).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                                    }
                                    else
                                    {
                                        RisultatoRicerca = result.ResponseData.Data;
                                        searchInProgress = false;
                                    }

                                }
                                else
                                {
                                    // On failure the alert shows the reply's own message.
                                    searchInProgress = false;
                                    UserDialogs.Instance.Alert(new AlertConfig()
.SetTitle(page.Title).SetMessage(result.Message).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                                }
                            });
                        })
                    );
            });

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
        /// Shared by ChiudiCommand and row selection: it resets localization, clears the opener's
        /// flag and starts the close without awaiting it.
        /// </summary>
        public void ExecuteChiudiCommand()
        {
            I18n.TemporaryChangeLocalLocalizationCoordinate(null);
            vmParent.CustomerSearchModalOpened = false;
            AppEngine.Instance.Navigation.ModalCloseAsync(null);
        }
    }
}
