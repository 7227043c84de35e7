/*
 * Secondary-registration reply; the flag reports a wrong invoice amount.
 */
using Xamarin.Forms.Internals;
namespace Module.Data
{
    [Preserve(AllMembers = true)]
    public class InviaRegistrazioneSecondariaJsonResponse
    {
        public bool FlagImportoFatturaErrato { get; set; }
    }
}
