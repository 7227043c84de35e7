/*
 * Shape of the document list reply: the returned documents plus a Total count.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Module.Documenti.Data {
    [Preserve(AllMembers = true)]
    public class GetListaDocumentiJsonResponse {
        public List<Documento> Data { get; set; }
        public Int32 Total { get; set; }
    }
}
