/*
 * Destination picker over DestinazioniContainer's list that returns Codice and offers no blank
 * entry.
 */
using Module.Common.Data.Anagrafiche;
using Xamarin.Forms;

namespace Module.FormUtility
{
    public class PickerSupportDestinazioni : MobileFramework.Forms.Utility.Pickers.PickerSupportBase<DestinationListItem>
    {
        public PickerSupportDestinazioni()
        {
            InitializeItems(DestinazioniContainer.Instance.ItemList);
        }

        public override string GetPickerLabel(DestinationListItem item)
        {
            // Three-line label: the name, then the address, then the locality with the province in
            // parentheses.
            return $"{item.RagioneSociale}\n{item.Indirizzo}\n{item.Localita} ({item.Provincia})";
        }

        public override string GetReturnKey(DestinationListItem item)
        {
            return item.Codice;
        }
    }
}
