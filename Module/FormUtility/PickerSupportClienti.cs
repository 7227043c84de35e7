/*
 * Customer picker built from ClientiContainer's list, labelled with code and name and returning
 * the customer code.
 */
using Module.Common.Data.Anagrafiche;
using Xamarin.Forms;

namespace Module.FormUtility
{
    public class PickerSupportClienti : MobileFramework.Forms.Utility.Pickers.PickerSupportBase<CustomerListItem>
    {
        public PickerSupportClienti(bool useEmpty = false)
        {
            if (useEmpty)
            {
                Empty = new CustomerListItem();
                Empty.CodiceCliente = "";
                Empty.RagioneSocialeCliente = "";
            }
            InitializeItems(ClientiContainer.Instance.ItemList); 
        }

        public override string GetPickerLabel(CustomerListItem item)
        {
            // A blank code shows the name alone, which is how the optional empty entry appears.
            // For example, code "C1" with name "Shop" gives "C1 - Shop".
            if(!string.IsNullOrWhiteSpace(item.CodiceCliente))
                return $"{item.CodiceCliente} - {item.RagioneSocialeCliente}";

            return item.RagioneSocialeCliente;
        }

        public override string GetReturnKey(CustomerListItem item)
        {
            return item.CodiceCliente;
        }
    }
}
