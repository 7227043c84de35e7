/**
 *
 * Attenzione ad aggiungere un parametro nella classe ICustomerListItem
 * Verificare la classe CustomerListItem (classe CustomerListItem è legata a questa)
 */
namespace Module.Common.Data.Anagrafiche
{
    /// <summary>
    /// Customer as seen by a page that uses the search modal; fields here must stay in line with
    /// CustomerListItem.
    /// </summary>
    public interface ICustomerListItem
    {


        string CodiceCliente { get; set; }
        string RagioneSocialeCliente { get; set; }
        string Listino { get; set; }



    }
}
