/*
 * Two product pickers that differ only in their source: one reads ProdottiContainer, the other
 * ProdottiDisponibiliContainer. Both label entries with DescrizioneCommerciale and return Codice.
 * Both can add a blank entry with an empty code and a single-space label.
 */
using Module.Common.Data.Anagrafiche;
using MobileFramework.DataContainer;
using Xamarin.Forms;

namespace Module.FormUtility
{
    public class PickerSupportProdotti : MobileFramework.Forms.Utility.Pickers.PickerSupportBase<ProductListItem>
    {
        public PickerSupportProdotti(bool useEmpty = false)
        {
            if (useEmpty)
                Empty = new ProductListItem() { Codice = "", DescrizioneCommerciale = " " };

            InitializeItems(ProdottiContainer.Instance.ItemList);
        }

        public override string GetPickerLabel(ProductListItem item)
        {
            // Only the description is shown, so two products with the same description look
            // identical in the list.
            return item.DescrizioneCommerciale;
        }

        public override string GetReturnKey(ProductListItem item)
        {
            return item.Codice;
        }
    }
    /// <summary>
    /// Here useEmpty has no default, so every caller must say whether the blank entry is wanted.
    /// </summary>
    public class PickerSupportProdottiDisponibili : MobileFramework.Forms.Utility.Pickers.PickerSupportBase<ProductListItem>
    {
        public PickerSupportProdottiDisponibili(bool useEmpty)
        {
            if (useEmpty)
                Empty = new ProductListItem() { Codice = "", DescrizioneCommerciale = " " };

            // Lists every product in ProdottiDisponibiliContainer.
            InitializeItems(ProdottiDisponibiliContainer.Instance.ItemList);
        }

        public override string GetPickerLabel(ProductListItem item)
        {
            return item.DescrizioneCommerciale;
        }

        public override string GetReturnKey(ProductListItem item)
        {
            return item.Codice;
        }
    }
}
