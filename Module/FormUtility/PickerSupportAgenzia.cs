/*
 * Fills an agency picker from AgenzieContainer's current list, showing the company name and
 * returning the agency code.
 */
using Module.Common.Data.Anagrafiche;
using Xamarin.Forms;

namespace Module.FormUtility
{
    public class PickerSupportAgenzia : MobileFramework.Forms.Utility.Pickers.PickerSupportBase<AgencyListItem>
    {
        public PickerSupportAgenzia(bool useEmpty = false)
        {
            if (useEmpty)
            {
                // The optional blank entry returns an empty code and shows an empty label.
                Empty = new AgencyListItem();
                Empty.CodiceAgenzia = "";
                Empty.RagioneSocialeAgenzia = "";
            }
            // Takes the list as it is loaded now; a later load assigns a new list to ItemList and
            // does not change this one.
            InitializeItems(AgenzieContainer.Instance.ItemList);
        }

        public override string GetPickerLabel(AgencyListItem item)
        {
            return item.RagioneSocialeAgenzia;
        }

        public override string GetReturnKey(AgencyListItem item)
        {
            return item.CodiceAgenzia;
        }
    }
}
