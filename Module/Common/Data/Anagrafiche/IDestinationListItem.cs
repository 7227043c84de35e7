 /**
 *
 * Attenzione ad aggiungere un parametro nella classe IDestinationListItem
 * Verificare la classe DestinationListItem (classe DestinationListItem è legata a questa)
 */
namespace Module.Common.Data.Anagrafiche
{
    /// <summary>
    /// Destination handed back to the caller; fields here must stay in line with
    /// DestinationListItem.
    /// </summary>
    public interface IDestinationListItem
    {
        string Codice { get; set; }
        string RagioneSociale { get; set; }
        string Indirizzo { get; set; }
        string Localita{ get; set; }
        string Provincia { get; set; }

    }
}
