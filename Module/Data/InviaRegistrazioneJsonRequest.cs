/*
 * Request body for the primary registration step: a customer code and three privacy flags.
 */
using Xamarin.Forms.Internals;
namespace Module.Data
{
    [Preserve(AllMembers = true)]
    public class InviaRegistrazioneJsonRequest
    {
        public string CodiceCliente {get; set;}
        public bool Privacy1 { get; set; }
        public bool Privacy2 { get; set; }
        public bool Privacy3 { get; set; }
    }
}
