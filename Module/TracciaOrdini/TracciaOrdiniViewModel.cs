/*
 * Backs the order search form. TracciaOrdiniPage creates it with the role flag and then seeds the
 * dates (20 days back to 3 days ahead) and the user's customer code. Each property setter raises
 * PropertyChanged on every assignment, even when the value is unchanged, so the bound fields
 * refresh. SearchCommand copies the three fields into a RecuperaOrdiniJsonRequest and navigates to
 * ListaOrdiniPage with that request and the flag. The search itself runs on ListaOrdiniPage, not
 * in this view model.
 */
using System;
using MobileFramework.Engine;
using MobileFramework.Engine.Utility;
using MobileFramework.Forms.ViewModel;
using Module.TracciaOrdini.Data;
using Xamarin.Forms;

namespace Module.TracciaOrdini
{
    /// <summary>
    /// Search form of the order tracking: builds the filter and opens the list page, which runs
    /// the search itself.
    /// </summary>
    public class TracciaOrdiniViewModel : ContentPageViewModelBase<TracciaOrdiniPage>
    {
        private string _customerCode;
        private DateTime _searchDateFrom;
        private DateTime _searchDateTo;

        /// <summary>
        /// The flag comes from the service's AdminMode or OfficeMode at page creation and cannot
        /// change afterwards.
        /// </summary>
        public TracciaOrdiniViewModel(TracciaOrdiniPage page, bool isCustomerEnabled) : base(page)
        {
            IsCustomerEnabled = isCustomerEnabled;
        }

        /// <summary>
        /// True for agent and office users: the code can be typed and the list shows the customer.
        /// </summary>
        public bool IsCustomerEnabled { get; }

        public string CustomerCode
        {
            get => _customerCode;
            set
            {
                _customerCode = value;
                OnPropertyChanged(nameof(CustomerCode));
            }
        }

        public DateTime SearchDateFrom
        {
            get => _searchDateFrom;
            set
            {
                _searchDateFrom = value;
                OnPropertyChanged(nameof(SearchDateFrom));
            }
        }

        public DateTime SearchDateTo
        {
            get => _searchDateTo;
            set
            {
                _searchDateTo = value;
                OnPropertyChanged(nameof(SearchDateTo));
            }
        }

        private Command _SearchCommand;

        /// <summary>
        /// Created on the first read and reused afterwards, so the binding always sees the same
        /// Command.
        /// </summary>
        public Command SearchCommand => _SearchCommand ?? (_SearchCommand = new Command(() => ExecuteSearchCommand()));

        private void ExecuteSearchCommand()
        {
            var data = new RecuperaOrdiniJsonRequest();
            // Each request field is set only through Check's callback, so a field Check does not
            // pass on stays null in the request.
            Check.IsNotNullOrWhiteSpace(CustomerCode, x => data.CodiceCliente = x);
            Check.IsNotNullAndFormatRS3Framework(SearchDateFrom, x => data.DataOrdineDal = x);
            Check.IsNotNullAndFormatRS3Framework(SearchDateTo, x => data.DataOrdineAl = x);

            // GoTo receives a factory, so the list page is built when navigation runs it, using
            // this request object and the flag that decides whether rows show the customer.
            appEngine.Navigation.GoTo(() => new ListaOrdiniPage(data, IsCustomerEnabled));
        }
    }
}
