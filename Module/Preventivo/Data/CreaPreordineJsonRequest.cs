/*
 * Pre-order request fields, adding delivery time, deposit, price and two notes to the quote
 * request's fields. Preserve keeps every member through linking so reflection-based serialization
 * still finds them.
 */
using Xamarin.Forms.Internals;

namespace Module.Preventivo.Data
{
    [Preserve(AllMembers = true)]
    public class CreaPreordineJsonRequest
    {
        public string CodiceDestinazione { get; set; }
        public string CodiceCliente { get; set; }
        public string CodiceProdotto { get; set; }
        public string DataOrdine { get; set; }
        public int Quantita { get; set; }
        public string OrarioConsegna { get; set; }
        public string Deposito { get; set; }
        public decimal Prezzo { get; set; }
        public string Nota { get; set; }
        public string NotaSblocco { get; set; }
    }
}
