/*
 * Reply holding a Data list of HourListItem entries plus an integer Total field.
 */
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Module.Common.Data.Anagrafiche
{
    [Preserve(AllMembers = true)]
    public class RecuperaFasciaOrariaJsonResponse
    {
        public List<HourListItem> Data { get; set; }
        public int Total { get; set; }

    }
}
