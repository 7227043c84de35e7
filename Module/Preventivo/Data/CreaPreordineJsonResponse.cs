/*
 * Pre-order creation reply, carrying the order code, result code and order state.
 */
using Xamarin.Forms.Internals;

namespace Module.Preventivo.Data
{
    [Preserve(AllMembers = true)]
    public class CreaPreordineJsonResponse
    {
        public string CodiceOrdine { get; set; }
        public int Esito { get; set; }
        public string StatoOrdine { get; set; }
    }
}
