/*
 * Request body for the secondary registration step: customer code, customer email, and last
 * invoice amount.
 */
using Xamarin.Forms.Internals;
namespace Module.Data
{
    [Preserve(AllMembers = true)]
    public class InviaRegistrazioneSecondariaJsonRequest
    {
        public string CodiceCliente { get; set; }
        public string EmailCliente { get; set; }
        public decimal ImportoUltimaFattura { get; set; }
    }
}
