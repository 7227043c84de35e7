/*
 * Request body posted by DocumentEstrattoConto, carrying only the customer code.
 */
using Xamarin.Forms.Internals;

namespace Module.SbloccoOrdini.Data
{
    [Preserve(AllMembers =true)]
    public class GetEstrattoContoDataJsonRequest
    {
        public string CodiceCliente { get; set; }
    }
}
