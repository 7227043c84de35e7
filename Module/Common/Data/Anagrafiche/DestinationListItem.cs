/*
 * Destination record with two display helpers. One prefixes the name with the last four characters
 * of Codice; the other wraps the province in parentheses.
 */
using MobileFramework.DataContainer;
using MobileFramework.Config;
using MobileFramework.Http;
using MobileFramework.Engine;
using MobileFramework.Engine.Utility;
using Xamarin.Forms.Internals;

namespace Module.Common.Data.Anagrafiche
{
    [Preserve(AllMembers = true)]
    public class DestinationListItem : IDestinationListItem
    {
        public string Codice { get; set; }
        public string RagioneSociale { get; set; }
        public string RagioneSocialeLabel
        {
            // Expects a Codice of at least four characters. For example, Codice "AB0005" with
            // RagioneSociale "Shop" gives "0005 Shop".
            get { return $"{Codice.Substring(Codice.Length - 4, 4)} {RagioneSociale}"; }
        }
        public string Indirizzo { get; set; }
        public string Localita { get; set; }
        public string Provincia { get; set; }
        public string ProvinciaLabel
        {
            get { return $"({Provincia})"; }
        }
    }
}
