/*
 * Detail request that reuses every filter field of RecuperaOrdiniBloccatiJsonRequest and adds
 * none.
 */
using Xamarin.Forms.Internals;

namespace Module.SbloccoOrdini.Data
{
    [Preserve(AllMembers =true)]
    public class RecuperaOrdiniBloccatiDettaglioJsonRequest :RecuperaOrdiniBloccatiJsonRequest
    {

    }
}
