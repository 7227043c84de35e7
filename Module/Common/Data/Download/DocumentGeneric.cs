/*
 * Downloads a document by code, stores it in a documents folder and opens it. It follows the same
 * steps as the invoice download: a permission check, then a post of the code to the Url held by
 * the singleton. Saving the returned blob and opening the file both happen inside the response
 * callback. Only an invalid response reaches onError; a refused permission or an empty saved path
 * produces no callback.
 */
using System;
using MobileFramework.Config;
using MobileFramework.DataContainer;
using MobileFramework.Engine;
using MobileFramework.Engine.Utility;
using MobileFramework.Http;
using System.IO;
using MobileFramework.Engine.Helper;
using Xamarin.Forms.Internals;

namespace Module.Common.Data.Download
{
    public class DocumentGeneric
    {
        private static DocumentGeneric _instance = new DocumentGeneric();
        private AppEngine appEngine => AppEngine.Instance;
        public static DocumentGeneric Instance { get => _instance; }

        /// <summary>
        /// Read from configuration when the singleton is created, and settable, so a caller may
        /// replace it before downloading.
        /// </summary>
        public string Url { get; set; } = StaticConfig.ConfigData.Server.BuildUrl("Docs.GetDocumentoData");
        
        private DocumentGeneric()
        {
        }

        /// <summary>
        /// Lets a caller pass onError while leaving folderDocs at its default.
        /// </summary>
        public void DownloadAndOpenAsync(string code, Action<HttpEngineResponse<GetDocumentoDataJsonResponse>> onError)
        {
            DownloadAndOpenAsync(code, null, onError);
        }

        public void DownloadAndOpenAsync(string code, string folderDocs = null, Action<HttpEngineResponse<GetDocumentoDataJsonResponse>> onError = null)
        {
            //Check permission
            if (!appEngine.FileHelper.CheckPermission())
                return;

            //request & response
            GetDocumentoDataJsonRequest request = new GetDocumentoDataJsonRequest();
            request.DocumentCode = code;

            Logger.Instance.Info($"Download request for 'Documento' with code '{code}'");

            var _Task = appEngine.HttpRequest<GetDocumentoDataJsonResponse>(Url).DoPostAsync(request, result =>
           {
               if (result.IsValid)
               {
                   Logger.Instance.Info($"'Documento', data loaded with success!");

                   //Gestione File
                   var fileData = result.ResponseData;

                   // A blank or missing folderDocs is replaced inside the callback, so the folder
                   // is chosen only after a valid response.
                   if (string.IsNullOrWhiteSpace(folderDocs))
                       folderDocs = AppEngine.PlatformSwitch(appEngine.FileHelper.GetDocFolder,
                       Path.Combine(appEngine.FileHelper.GetDocFolder, StaticDesigner.AppName));

                   // Unlike the invoice download, the server's own file name is kept, with any
                   // directory part removed; for example, "dir/report.pdf" becomes "report.pdf".
                   string fileName = Path.GetFileName(fileData.FileName);
                   var pathFile = appEngine.FileUtilities.SaveFileFromBlob(folderDocs, fileName, fileData.BlobData);

                   if (!string.IsNullOrEmpty(pathFile))
                   {
                       // The file is opened through the PDF viewer call whatever TypeName says.
                       appEngine.UIHelper.OpenDocumentPdf(pathFile, fileName);
                   }
               }
               else
               {
                   Logger.Instance.Error($"Error loading 'Documento' list: StatusCode ='{result.StatusCode}'");
                   if (onError != null)
                       onError(result);
               }
           });

            DialogHelper.Instance.StartTaskWithLoadingDialog(_Task);
        }
    }

    [Preserve(AllMembers = true)]
    
    public class GetDocumentoDataJsonRequest
    {
        //Filtri
        public string DocumentCode { get; set; }
    }

    [Preserve(AllMembers = true)]
    
    public class GetDocumentoDataJsonResponse
    {
        public string BlobData { get; set; }
        public string FileName { get; set; }
        public string TypeName { get; set; }
    }
}
