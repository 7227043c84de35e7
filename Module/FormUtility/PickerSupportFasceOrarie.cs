/*
 * Picker over FasciaOrariaContainer's HourListItem list that returns Codice and labels each entry
 * as code and description.
 */
using Module.Common.Data.Anagrafiche;
using Xamarin.Forms;

namespace Module.FormUtility
{
    public class PickerSupportFasceOrarie : MobileFramework.Forms.Utility.Pickers.PickerSupportBase<HourListItem>
    {
        public PickerSupportFasceOrarie(bool useEmpty = false)
        {
            if (useEmpty)
            { 
                Empty = new HourListItem();
                Empty.Codice = "";
                // A single-space description gives the blank entry a label of " ", because a blank
                // Codice makes the label the description alone.
                Empty.Descrizione = " ";
            }

            InitializeItems(FasciaOrariaContainer.Instance.ItemList);
        }

        public override string GetPickerLabel(HourListItem item)
        {
            if (string.IsNullOrWhiteSpace(item.Codice))
                return item.Descrizione;

            return $"{item.Codice} - {item.Descrizione}";
        }

        public override string GetReturnKey(HourListItem item)
        {
            return item.Codice;
        }
    }
}
