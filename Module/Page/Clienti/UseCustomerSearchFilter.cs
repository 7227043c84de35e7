/*
 * Contract for view models that open CustomerSearchFilterModal: the modal reads
 * FlagAbilitaConsegna and writes back CustomerCode, CustomerObject and CustomerSearchModalOpened.
 */
using Xamarin.Forms;
using Module.Common.Data.Anagrafiche;


namespace Module.Page.Clienti
{
    public interface UseCustomerSearchFilter
    {

        string CustomerCode { get; set; }
        ICustomerListItem CustomerObject { get; set; }
        bool IsCustomerEnabled { get; set; }
        Command OpenCustomerSeachModalCommand { get; }
        bool CustomerSearchModalOpened { get; set; }
        bool FlagAbilitaConsegna { get; set; }
    }
}
