/*
 * Codice and Descrizione pair carried in RecuperaFasciaOrariaJsonResponse.Data lists.
 */
namespace Module.Common.Data.Anagrafiche
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class HourListItem
    {
        public string Codice { get; set; }
        public string Descrizione { get; set; }
    }
}
