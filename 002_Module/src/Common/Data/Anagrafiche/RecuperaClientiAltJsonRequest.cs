using MobileFramework.DataContainer;
using Xamarin.Forms.Internals;

namespace Module.Common.Data.Anagrafiche
{
    /// <summary>
    /// Filter for the customer search; the modal sends both text fields, at least one of them not
    /// blank.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class RecuperaClientiAltJsonRequest : IDataContainerFilter
    {
        public string PartitaIvaCliente { get; set; }
        public string RagioneSocialeCliente { get; set; }
        /// <summary>
        /// Taken from the calling view model's FlagAbilitaConsegna.
        /// </summary>
        public bool FlagAbilitaConsegna { get; set; }
    }
}
