/*
 * Downloads a customer's statement document and opens it. A request with the customer code is
 * posted to Url while a loading dialog is shown; on success the returned blob is saved to a folder
 * and the saved file is opened as a PDF. Only one instance exists, reached through Instance,
 * because the constructor is private. On an invalid response the status code is logged and the
 * optional onError callback receives the whole result.
 */
using System;
using System.IO;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Engine.Utility;
using MobileFramework.Http;
using Module.SbloccoOrdini.Data;

namespace Module.SbloccoOrdini.Download
{

    public class DocumentEstrattoConto
    {
        /// <summary>
        /// Created when the type initializes, so the Url initializer calls StaticConfig at that
        /// point; the configuration must already be loaded before the first access to Instance.
        /// </summary>
        private static DocumentEstrattoConto _instance = new DocumentEstrattoConto();

        public static DocumentEstrattoConto Instance {
            get {
                return _instance;
            }
        }

        public string Url { get; set; } = StaticConfig.ConfigData.Server.BuildUrl("Docs.GetEstrattoContoData");

        private AppEngine appEngine => AppEngine.Instance;

        private DocumentEstrattoConto()
        {
        }

        public void DownloadAndOpenAsync(string code, Action<HttpEngineResponse<GetEstrattoContoDataJsonResponse>> onError)
        {
            // Passes a null folder, so the default documents folder is chosen later in the success
            // path.
            DownloadAndOpenAsync(code, null, onError);
        }

        public void DownloadAndOpenAsync(string code, string folderDocs=null, Action<HttpEngineResponse<GetEstrattoContoDataJsonResponse>> onError=null)
        {
            // When the permission check fails, the method returns silently: no request is sent and
            // onError is not invoked.
            if (!appEngine.FileHelper.CheckPermission())
                return;

            GetEstrattoContoDataJsonRequest data = new GetEstrattoContoDataJsonRequest() {
                CodiceCliente = code
            };

            Logger.Instance.Info($"Download request for 'PDF-EstrattoConto' for customer '{code}'");

            var request = this.appEngine.HttpRequest<GetEstrattoContoDataJsonResponse>(this.Url);

            // The method returns before the download finishes; the saving, opening and error
            // handling all run in this callback once the post completes.
            DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(data, (result) =>
            {
                if (result.IsValid)
                {
                    Logger.Instance.Info("'Documento', data loaded with success!");
                    GetEstrattoContoDataJsonResponse response = result.ResponseData;

                    // A null, empty or whitespace folder falls back to the default; PlatformSwitch
                    // chooses between the document folder itself and a subfolder named after
                    // StaticDesigner.AppName.
                    if (string.IsNullOrWhiteSpace(folderDocs))
                    {
                        folderDocs = AppEngine.PlatformSwitch(
                            appEngine.FileHelper.GetDocFolder,
                            Path.Combine(appEngine.FileHelper.GetDocFolder,
                                StaticDesigner.AppName)
                        );
                    }

                    var fpath = appEngine.FileUtilities.SaveFileFromBlob(folderDocs, response.FileName, response.BlobData);

                    // A null or empty path means no file was saved, so nothing is opened and
                    // onError is not called either.
                    if (!string.IsNullOrEmpty(fpath))
                    {
                        appEngine.UIHelper.OpenDocumentPdf(fpath, response.FileName);
                    }
                }else
                {
                    Logger.Instance.Error($"Error loading 'PDF-EstrattoConto' list: StatusCode ='{result.StatusCode}'");
                    if (onError != null)
                    {

                        onError.Invoke(result);
                    }
                }
            }));
        }

    }

}
