/*
 * Carries a user's new email, new phone, three privacy flags and password; Preserve keeps all
 * members from linker removal.
 */
using Xamarin.Forms.Internals;
namespace Module.Data
{
    [Preserve(AllMembers = true)]
    public class CambiaInfoUtenteJsonRequest
    {
        public string NewEmail { get; set; }
        public string NewTelefono { get; set; }
        public bool Privacy1 { get; set; }
        public bool Privacy2 { get; set; }
        public bool Privacy3 { get; set; }
        public string Password {get;set;}
    }
}
