/*
 * Holds the search form for locked orders: customer code, agency picker selection, start date and
 * order number. Most fields raise property change so the XAML bindings update. The page sets the
 * customer field's visibility, enablement and code when it opens. The search command starts an
 * async action that turns the filled fields into a RecuperaOrdiniBloccatiJsonRequest and navigates
 * to ListaSbloccoPage with it. Customer lookup goes through CustomerSearchFilterModal, which
 * receives this view model.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using MobileFramework.Localization;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Engine.Utility;
using MobileFramework.Forms.Utility.Pickers;
using Module.SbloccoOrdini.Data;
using MobileFramework.Config;
using Module.Common.Data.Anagrafiche;
using MobileFramework.Engine;
using Module.FormUtility;
using Module.Page.Clienti;

namespace Module.SbloccoOrdini
{
    /// <summary>
    /// Search form state. Each filled field becomes one filter of the locked-order request.
    /// </summary>
    public class SbloccoOrdiniViewModel : ContentPageViewModelBase<SbloccoOrdiniPage>, UseCustomerSearchFilter
    {

        private string _customerCode;
        private bool _enableCustomer, _visibleCustomer;
        private Command _openCustomerSeachModalCommand;
        /// <summary>
        /// Set only in the constructor from the flag passed in. Its private setter raises no change
        /// notification.
        /// </summary>
        public bool AdminMode { get; private set; }
        public SbloccoOrdiniViewModel(SbloccoOrdiniPage page, bool adminMode) : base(page)
        {
            AdminMode = adminMode;
        }

        public string CustomerCode
        {
            get
            {
                return _customerCode;
            }
            set
            {
                _customerCode = value;
                OnPropertyChanged();
            }
        }

        public bool IsCustomerEnabled
        {
            get
            {
                return _enableCustomer;
            }
            set
            {
                _enableCustomer = value;
                OnPropertyChanged();
            }
        }


        public bool IsCustomerVisible
        {
            get
            {
                return _visibleCustomer;
            }
            set
            {
                _visibleCustomer = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Plain auto-properties with no change notification, so bindings are not told when these
        /// values change.
        /// </summary>
        public ICustomerListItem CustomerObject
        {
            get; set;
        }
        public bool CustomerSearchModalOpened { get; set; }

        public Command OpenCustomerSeachModalCommand
        {
            get
            {
                // Created once on first access and reused afterwards.
                return _openCustomerSeachModalCommand ?? (_openCustomerSeachModalCommand = new Command(
                    () => CustomerSearchFilterModal.Open(this)));
            }
        }

        public bool FlagAbilitaConsegna
        {
            get;
            set;
        }


        private string _orderNumber;
        public string OrderNumber
        {
            get
            {
                return _orderNumber;
            }
            set
            {
                _orderNumber = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The agency list and the selected index both live in this picker support object, not in
        /// fields of the view model. AgencyList and AgencySelectedIndex only forward to it.
        /// </summary>
        private PickerSupportAgenzia agenziePickerSupport = new PickerSupportAgenzia(true);
        public List<string> AgencyList
        {
            get { return agenziePickerSupport.Items; }
        }
        /// <summary>
        /// The page sets -1 in its constructor, and the setter writes it straight into the picker
        /// support.
        /// </summary>
        public int AgencySelectedIndex
        {
            get { return agenziePickerSupport.AttributeSelectedIndex; }
            set
            {
                agenziePickerSupport.AttributeSelectedIndex = value;
                OnPropertyChanged();
            }
        }

        
        /// <summary>
        /// Holds DateTime.MinValue until the page constructor assigns today's date.
        /// </summary>
        private System.DateTime _searchDateFrom;
        public System.DateTime SearchDateFrom
        {
            get
            {
                return _searchDateFrom;
            }
            set
            {
                _searchDateFrom = value;
                OnPropertyChanged();
            }
        }

        private Command _SearchCommand;
        public Command SearchCommand
        {
            get
            {
                return _SearchCommand ?? (_SearchCommand = new Command(() => _executeSearch()));
            }
        }

        /// <summary>
        /// Commands are created once and cached, so every tap reuses the same Command instance.
        /// </summary>
        void _executeSearch()
        {
            // The search runs through the engine's async action rather than directly on the
            // command.
            AppEngine.BeginAsyncAction(_openLockedOrderList);
        }

        void _openLockedOrderList()
        {
            var data = new RecuperaOrdiniBloccatiJsonRequest();

            // Blank fields are left null in the request so that field is not filtered.
            Check.IsNotNullOrWhiteSpace(CustomerCode, x => data.CodiceCliente = x);

            // Passes -1 when the picker reports no selection, and the stored index otherwise. The
            // callback copies CodiceAgenzia from the selected item into the request.
            Check.IsSelection(agenziePickerSupport, agenziePickerSupport.IsSelected ? agenziePickerSupport.AttributeSelectedIndex : -1, x => data.CodiceAgenzia = x.CodiceAgenzia);
            // SearchDateFrom is a DateTime value and can never be null, so this check gets
            // whatever date the form holds, today by default.
            Check.IsNotNullAndFormatRS3Framework(SearchDateFrom, x => data.DataOrdineDal = x);
            // Order numbers are left-padded with zeros to 10 characters, e.g. "123" becomes
            // "0000000123". Input longer than 10 is sent unchanged.
            Check.IsNotNullOrWhiteSpace(OrderNumber, x => data.NumeroOrdine = x.PadLeft(10, '0'));


            // Navigation is given a factory, so ListaSbloccoPage is built with the request
            // assembled above.
            appEngine.Navigation.GoTo(() => new ListaSbloccoPage(data));

        }
    }
}
