/*
 * Fills the given picker with three translated options whose keys are empty, "S" and "N". The
 * empty key is paired with the FATTURA_STATO_TUTTI label.
 */
using MobileFramework.Localization;
using Xamarin.Forms;

namespace Module.FormUtility
{
    public class PickerSupportFattura : MobileFramework.Forms.Utility.Pickers.SimplePickerDesigner
    {
        public PickerSupportFattura(Picker picker) : base(picker)
        {
            Add(I18n.Translate("FATTURA_STATO_TUTTI"), "");
            Add(I18n.Translate("FATTURA_STATO_SALDATA"), "S");
            Add(I18n.Translate("FATTURA_STATO_NONSALDATA"), "N");
        }
    }
}
