/*
 * One order returned for rating. Preserve keeps every member through the Xamarin linker so the
 * JSON mapping can still reach them.
 */
using Xamarin.Forms.Internals;

namespace Module.Valutazione.Data
{
    [Preserve(AllMembers = true)]
    public class OrdineDaValutare
    {
        public string NumeroOrdine { set; get; }
        public string RagioneSocialeCliente { set; get; }
        public string CodiceCliente { set; get; }
        public System.DateTime DataOrdine { set; get; }
        public decimal Importo { set; get; }
    }
}
