/*
 * Request body holding only the customer code for the SituazioneContabile lookup.
 */
using Xamarin.Forms.Internals;

namespace Module.SbloccoOrdini.Data
{
    [Preserve(AllMembers =true)]
    public class SituazioneContabileJsonRequest
    {
        public string CodiceCliente { get; set; }
    }
}
