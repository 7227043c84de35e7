/*
 * Quote request body, posted by the quote view model, which fills in the customer, product,
 * quantity and formatted date.
 */
using Xamarin.Forms.Internals;

namespace Module.Preventivo.Data
{
    [Preserve(AllMembers = true)]
    public class CreaPreventivoJsonRequest
    {
        public string CodiceDestinazione { get; set; }
        public string CodiceCliente { get; set; }
        public string CodiceProdotto { get; set; }
        public string DataOrdine { get; set; }
        public int Quantita { get; set; }
    }
}
