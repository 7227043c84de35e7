/*
 * Filter type carrying Deposito and Cliente codes; implementing IDataContainerFilter lets
 * containers receive it as their filter.
 */
using MobileFramework.DataContainer;
using Xamarin.Forms.Internals;

namespace Module.Common.Data.Anagrafiche
{
    [Preserve(AllMembers = true)]
    public class RecuperaFasciaOrariaJsonRequest : IDataContainerFilter
    {
        public string Deposito { get; set; }
        public string Cliente { get; set; }
    }
}
