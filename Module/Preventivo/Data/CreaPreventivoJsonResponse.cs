/*
 * Quote reply; on success the view model shows CodicePreventivo.
 */
using Xamarin.Forms.Internals;
namespace Module.Preventivo.Data
{
    [Preserve(AllMembers = true)]
    public class CreaPreventivoJsonResponse
    {
        public string CodicePreventivo { get; set; }
        public int Esito { get; set; }
    }
}
