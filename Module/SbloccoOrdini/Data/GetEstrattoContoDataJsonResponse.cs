/*
 * Response to the statement request: DocumentEstrattoConto saves BlobData as a file named FileName
 * and opens that file as a PDF.
 */
using Xamarin.Forms.Internals;

namespace Module.SbloccoOrdini.Data
{
    [Preserve(AllMembers =true)]
    public class GetEstrattoContoDataJsonResponse
    {
        public string BlobData { get; set; }
        public string FileName { get; set; }
        public string TypeName { get; set; }
    }
}
