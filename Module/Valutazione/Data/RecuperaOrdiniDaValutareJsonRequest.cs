/*
 * Search body for orders to rate. The two dates travel as strings, which the view model's Check
 * helpers fill in.
 */
using Xamarin.Forms.Internals;

namespace Module.Valutazione.Data
{
    [Preserve(AllMembers = true)]
    public class RecuperaOrdiniDaValutareJsonRequest
    {
        public string CodiceCliente { set; get; }
        public string DataOrdineDal { set; get; }
        public string DataOrdineAl { set; get; }
    }
}
