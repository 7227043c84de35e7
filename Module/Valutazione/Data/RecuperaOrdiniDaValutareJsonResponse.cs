/*
 * Search result: the orders in Data, which ListaDaValutareViewModel wraps into list rows, plus a
 * Total count.
 */
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Module.Valutazione.Data
{
    [Preserve(AllMembers = true)]
    public class RecuperaOrdiniDaValutareJsonResponse
    {
        public List<OrdineDaValutare> Data { set; get; }
        public int Total { set; get; }
    }
}
