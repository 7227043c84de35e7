/*
 * Filter fields for the order lookup request; every field is a string, DataOrdineDal included, so
 * whoever fills it chooses the date format.
 */
using Xamarin.Forms.Internals;

namespace Module.SbloccoOrdini.Data
{
    [Preserve(AllMembers =true)]
    public class RecuperaOrdiniBloccatiJsonRequest
    {
        public string CodiceCliente { get; set; }
        public string CodiceAgenzia { get; set; }

        public string NumeroOrdine { get; set; }

        public string DataOrdineDal { get; set; }
    }
}
