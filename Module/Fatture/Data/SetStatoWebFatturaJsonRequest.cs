/*
 * Request body that switches the online invoice service on or off.
 */
using Xamarin.Forms.Internals;

namespace Module.Fatture.Data
{
    [Preserve(AllMembers = true)]
    public class SetStatoWebFatturaJsonRequest
    {

        public bool ServizioAttivo { get; set; }
    }
}
