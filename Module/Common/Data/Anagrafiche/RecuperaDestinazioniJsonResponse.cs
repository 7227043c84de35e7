/*
 * Reply to the destinations POST; DestinazioniContainer logs Data.Count and keeps Data as its item
 * list.
 */
using System.Collections.Generic;
using MobileFramework.DataContainer;
using Xamarin.Forms.Internals;

namespace Module.Common.Data.Anagrafiche
{
    [Preserve(AllMembers = true)]
    public class RecuperaDestinazioniJsonResponse
    {
        public List<DestinationListItem> Data { get; set; }
        public int Total { get; set; }
    }
}
