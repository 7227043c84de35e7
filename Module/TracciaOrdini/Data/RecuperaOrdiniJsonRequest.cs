/*
 * Order search filter built by TracciaOrdiniViewModel; the two dates are strings produced by
 * Check, not DateTime values.
 */
using Xamarin.Forms.Internals;

namespace Module.TracciaOrdini.Data
{
    [Preserve(AllMembers = true)]
    public class RecuperaOrdiniJsonRequest
    {
        public string CodiceCliente { get; set; }

        public string DataOrdineDal { get; set; }

        public string DataOrdineAl { get; set; }
    }
}
