/*
 * Request body that identifies one block entry of an order by order number, block type and
 * progressive number, with a free-text note.
 */
using Xamarin.Forms.Internals;

namespace Module.SbloccoOrdini.Data
{
    [Preserve(AllMembers =true)]
    public class InviaSbloccoOrdineJsonRequest
    {
        public string NumeroOrdine { get; set; }
        public string TipoBlocco { get; set; }
        public int Progressivo { get; set; }
        public string Nota { get; set; }
    }
}
