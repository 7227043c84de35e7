/*
 * Primary-registration reply; the flag says whether a secondary step must follow.
 */
using Xamarin.Forms.Internals;
namespace Module.Data
{
    [Preserve(AllMembers = true)]
    public class InviaRegistrazioneJsonResponse
    {
        public bool FlagRegistrazioneSecondaria {get;set;}
    }
}
