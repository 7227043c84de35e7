/*
 * Reply holding a Data list of ProductListItem entries plus an integer Total field.
 */
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Module.Common.Data.Anagrafiche
{
    [Preserve(AllMembers = true)]
    public class RecuperaProdottiJsonResponse
    {
        public List<ProductListItem> Data { get; set; }
        public int Total { get; set; }
    }
}
