/*
 * Platform file access. Properties give the app, document, download, database, library,
 * preferences, cache, temp and resource folders. Methods create folders, test whether a path
 * exists, save and load text or bytes, open a document with the default app, and check permission.
 */
using System.Threading.Tasks;

namespace MobileFramework.OnPlatform
{
    public interface IFileHelper
    {
        string GetAppFolder { get; }

        string GetDocFolder { get; }

        string GetDownloadFolder { get; }

        string GetDatabaseFolder { get; }

        string GetLibFolder { get; }

        string GetLibPreferencesFolder { get; }

        string GetLibCachesFolder { get; }

        string GetTempFolder { get; }

        string GetSafeResourcesFolder { get; }

        void CreateFolder(string path);

        bool Exists(string path);

        string SaveText(string path, string filename, string text, bool overwrite = true);

        string LoadText(string path, string filename);

        string SaveBytes(string path, string filename, byte[] bytes, bool overwrite = true);

        /// <summary>
        /// This SaveBytes overload takes the content as a string instead of a byte array; overwrite
        /// again defaults to true.
        /// </summary>
        string SaveBytes(string path, string filename, string text, bool overwrite = true);

        Task<bool> OpenDocumentWithDefaultApp(string filePath, bool chooser = false, bool showErrorDialog = true);

        bool CheckPermission();
    }
}
