using System;
using System.Linq;
using Acr.UserDialogs;
using System.Collections.Generic;
using MobileFramework.OnPlatform;
using MobileFramework.Localization;

namespace MobileFramework.Engine.Utility
{
    public class FileUtilities
    {
        private AppEngine appEngine;

        /// <summary>
        /// Taken once from AppEngine in the constructor; every file operation in this class goes
        /// through it.
        /// </summary>
        private readonly IFileHelper FileHelper;

        internal FileUtilities(AppEngine appEngine)
        {
            this.appEngine = appEngine;
            FileHelper = appEngine.FileHelper;
        }

        public string SaveFileFromBlob(string path , string fileName, String blobData)
        {
            // A null, empty or whitespace path falls back to the helper's temp folder.
            if (string.IsNullOrWhiteSpace(path))
            {
                path = FileHelper.GetTempFolder;
            }

            // Both steps run before the try, so a null fileName throws to the caller instead of
            // reaching the error handling. Example: "docs\my file-v2.pdf" becomes "my
            // file-v2.pdf", then "my_file_v2.pdf".
            fileName = GetFileName(fileName);
            fileName = NormalizeFileName(fileName);

            try
            {
                Logger.Instance.Debug("Save blob data on file '" + fileName + "'");

                FileHelper.CreateFolder(path);

                // Invalid base64 throws a FormatException, which lands in the catch and yields
                // null.
                byte[] byteFile = Convert.FromBase64String(blobData);

                // The name returned by SaveBytes is what this method returns, in place of the
                // requested one.
                fileName = FileHelper.SaveBytes(path, fileName, byteFile, true);

                return fileName;
            }
            catch (Exception e)
            {
                Logger.Instance.Error("Error saving file '" + fileName + "'", e, showDialog: true);

                UserDialogs.Instance.Alert(new AlertConfig()
                            .SetTitle(I18n.Translate("TITLE_DOWNLOAD_DOCUMENT"))
                            .SetMessage(I18n.Translate("MESSAGE_DOWNLOAD_DOCUMENT_ALERT"))
                            .SetOkText(I18n.Translate("BUTTON_CLOSE"))
                );

                // The tracked properties hold the normalized file name under the key "path".
                Dictionary<string, string> properties =
                    new Dictionary<string, string> {
                        { "path",  fileName}
                    };

                // The null-conditional calls skip tracking when Logger.Instance is null, and skip
                // the analytics call when TrackError returns null.
                Logger.Instance?.TrackError(message: "Error saving file", exception: e, properties: properties)?.TrackAnalyticsError(
                    message: "Error saving file",
                    exception: e,
                    properties: properties
                );

                return null;
            }
        }

        /// <appSync>
        /// Prende ultimo elemento dopo spit '/' 
        /// </appSync> 
        public static string GetFileName(string filename)
        {
            // A doubled backslash is collapsed first, then every backslash becomes a slash, so
            // "a\b/c.txt" yields "c.txt". A name that ends in a separator yields an empty string.
            filename = filename.Replace("\\\\", "\\");
            filename = filename.Replace("\\", "/");
            return filename.Split('/').Last();
        }


        /// <appSync>
        /// Cambia " " e "-" in "_"
        /// </appSync> 
        public string NormalizeFileName(string filename)
        {
            // Example: "final report-2.pdf" becomes "final_report_2.pdf"; other characters are
            // left unchanged.
            filename = filename.Replace(" ", "_");
            filename = filename.Replace("-", "_");
            return filename;
        }
    }
}
