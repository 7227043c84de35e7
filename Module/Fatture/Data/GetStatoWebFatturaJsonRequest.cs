/*
 * Empty request body used to read the online invoice service state.
 */
using Xamarin.Forms.Internals;

namespace Module.Fatture.Data
{
    [Preserve(AllMembers = true)]
    public class GetStatoWebFatturaJsonRequest
    {
        public GetStatoWebFatturaJsonRequest()
        {

        }
    }
}
