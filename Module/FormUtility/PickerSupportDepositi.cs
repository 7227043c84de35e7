/*
 * Depot picker over DepositiContainer's list that returns the depot code and labels each entry as
 * code and description.
 */
using Module.Common.Data.Anagrafiche;
using Xamarin.Forms;

namespace Module.FormUtility
{
    public class PickerSupportDepositi : MobileFramework.Forms.Utility.Pickers.PickerSupportBase<DepotListItem>
    {
        public PickerSupportDepositi(bool useEmpty = false)
        {
            if (useEmpty)
                Empty = new DepotListItem() { Codice = "", Descrizione = " " };

            InitializeItems(DepositiContainer.Instance.ItemList);
        }

        public override string GetPickerLabel(DepotListItem item)
        {
            if(string.IsNullOrWhiteSpace(item.Codice))
                return item.Descrizione;

            return $"{item.Codice} - {item.Descrizione}";
        }

        public override string GetReturnKey(DepotListItem item)
        {
            return item.Codice;
        }
    }
}
