/*
 * Request body for the document list; it adds nothing to the inherited paging input.
 */
using MobileFramework.Http.Input.DTO;
using Xamarin.Forms.Internals;

namespace Module.Documenti.Data {
    [Preserve(AllMembers = true)]
    public class GetListaDocumentiJsonRequest:PageableInputDTOBase {
        
    }
}
