/*
 * Reply that says whether the online invoice service is currently active.
 */
using Xamarin.Forms.Internals;

namespace Module.Fatture.Data
{
    [Preserve(AllMembers = true)]
    public class GetStatoWebFatturaJsonResponse
    {
        public bool ServizioAttivo { get; set; }
    }
}
