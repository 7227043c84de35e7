/*
 * Detail response with the same shape as RecuperaOrdiniBloccatiJsonResponse; it adds no members.
 */
using Xamarin.Forms.Internals;

namespace Module.SbloccoOrdini.Data
{
    [Preserve(AllMembers =true)]
    public class RecuperaOrdiniBloccatiDettaglioJsonResponse :RecuperaOrdiniBloccatiJsonResponse
    {

    }
}
