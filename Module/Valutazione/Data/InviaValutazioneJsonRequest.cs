/*
 * Body posted to send one rating. Valutazione carries the chosen level's Value, 1 to 5, not its
 * Id.
 */
using Xamarin.Forms.Internals;

namespace Module.Valutazione.Data
{
    [Preserve(AllMembers = true)]
    public class InviaValutazioneJsonRequest
    {
        public string NumeroOrdine { set; get; }
        public int Valutazione { set; get; }
    }
}
