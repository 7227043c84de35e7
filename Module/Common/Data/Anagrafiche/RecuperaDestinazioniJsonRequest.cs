/*
 * POST body for DestinazioniContainer, which builds one from the stored customer code when no
 * filter is given.
 */
using MobileFramework.DataContainer;
using Xamarin.Forms.Internals;

namespace Module.Common.Data.Anagrafiche
{
    [Preserve(AllMembers = true)]
    public class RecuperaDestinazioniJsonRequest : IDataContainerFilter
    {
        public string CodiceCliente { get; set; }
    }
}
