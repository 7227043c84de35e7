/*
 * Request body for the complaint endpoint, carrying a subject and text.
 */
using Xamarin.Forms.Internals;

namespace Module.Richieste.Data
{
    [Preserve(AllMembers = true)]
    public class InviaReclamoJsonRequest
    {
        public string Oggetto { get; set; }
        public string Testo { get; set; }
    }
}
