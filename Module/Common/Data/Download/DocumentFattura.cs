/*
 * Downloads an invoice file from the server, saves it under a documents folder and opens it. The
 * singleton holds the endpoint URL, which is built from configuration when the instance is
 * created. DownloadAndOpenAsync checks file permission, then posts the code, year and issuer. In
 * the response callback it writes the returned blob to disk and opens the saved path. A failed
 * request reaches the optional onError callback, while a refused permission or an empty saved path
 * ends with no callback.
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
    public class DocumentFattura
    {
        /// <summary>
        /// Creating this field builds Url from StaticConfig, so configuration must be loaded before
        /// the type is first used.
        /// </summary>
        private static DocumentFattura _instance = new DocumentFattura();

        public static DocumentFattura Instance { get => _instance; }

        public string Url { get; set; } = StaticConfig.ConfigData.Server.BuildUrl("Fatture.GetFatturaData");

        private AppEngine appEngine => AppEngine.Instance;
        
        private DocumentFattura()
        {
        }


        /// <summary>
        /// Convenience overload that keeps the default folder, so a caller can pass onError without
        /// naming folderDocs.
        /// </summary>
        public void DownloadAndOpenAsync(string code, string anno, string enteEmittente, Action<HttpEngineResponse<GetFatturaDataJsonResponse>> onError)
        {
            DownloadAndOpenAsync(code, anno, enteEmittente,null, onError);
        }

        public void DownloadAndOpenAsync(string code, string anno, string enteEmittente, string folderDocs = null, Action<HttpEngineResponse<GetFatturaDataJsonResponse>> onError = null)
        {
            //Check permission
            if (!appEngine.FileHelper.CheckPermission())
                return;

            //request & response
            GetFatturaDataJsonRequest request = new GetFatturaDataJsonRequest();
            request.DocumentCode    = code;
            request.DocumentYear    = anno;
            request.DocumentEnteEmittente = enteEmittente;

            Logger.Instance.Info($"Download request for 'PDF-Fattura' with code '{code}'");

            var _Task = appEngine.HttpRequest<GetFatturaDataJsonResponse>(Url).DoPostAsync(request, result =>
           {
               if (result.IsValid)
               {
                   Logger.Instance.Info($"'PDF-Fattura', data loaded with success!");

                   //Gestione File
                   var fileData = result.ResponseData;
                   // An empty or blank folderDocs falls back to a platform-dependent choice:
                   // either the documents folder itself or an AppName subfolder inside it.
                   if (string.IsNullOrWhiteSpace(folderDocs))
                       folderDocs = AppEngine.PlatformSwitch(appEngine.FileHelper.GetDocFolder,
                           Path.Combine(appEngine.FileHelper.GetDocFolder, StaticDesigner.AppName));
                   
                   // The name is built from the request values, keeping only the extension of the
                   // server's file name. For example, anno "A", code "7" and FileName "doc.pdf"
                   // give "A-7.pdf".
                   string fileName = anno + "-" + code + Path.GetExtension(fileData.FileName);
                   var pathFile = appEngine.FileUtilities.SaveFileFromBlob(folderDocs, fileName, fileData.BlobData);
                   // An empty path from the save step skips opening the file and does not call
                   // onError.
                   if (!string.IsNullOrEmpty(pathFile))
                   {
                       appEngine.UIHelper.OpenDocumentPdf(pathFile, fileName);
                   }
               }
               else
               {
                   Logger.Instance.Error($"Error loading 'PDF-Fattura' list: StatusCode ='{result.StatusCode}'");
                   if (onError != null)
                       onError(result);
               }
           });
            DialogHelper.Instance.StartTaskWithLoadingDialog(_Task);
        }
    }

     [Preserve(AllMembers = true)]
    public class GetFatturaDataJsonRequest
    {
        public string DocumentEnteEmittente { get; set; }
        public string DocumentYear { get; set; }
        public string DocumentCode { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class GetFatturaDataJsonResponse
    {
        public string BlobData { get; set; }
        public string FileName { get; set; }
        public string TypeName { get; set; }
    }
}
