/*
 * Codice and DescrizioneCommerciale pair carried in RecuperaProdottiJsonResponse.Data lists.
 */
namespace Module.Common.Data.Anagrafiche
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class ProductListItem
    {
        public string Codice { get; set; }
        public string DescrizioneCommerciale { get; set; }
    }
}
