/*
 * Opens an SQLiteAsyncConnection to a database file. Every constructor ends in the (path, name)
 * one, which fills in a missing folder or name and creates the folder before connecting.
 */
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.OnPlatform;
using MobileFramework.Utility;
using SQLite;
using System;
using System.IO;
using Xamarin.Forms;

namespace MobileFramework.Database.SQLite {
    public class SQLiteManager {
        public SQLiteAsyncConnection CurrentDataBase { get; }

        public SQLiteManager(String name) : this((String)null, name) {
        }

        /// <summary>
        /// Only the folder comes from the given helper. The main constructor still resolves
        /// IFileHelper through DependencyService to create the folder.
        /// </summary>
        public SQLiteManager(IFileHelper fileHelper, String name) : this(fileHelper.GetDatabaseFolder, name) {
        }

        public SQLiteManager() : this((String)null, (String)null) {
        }

        /// <summary>
        /// A blank path becomes the platform database folder. A blank name becomes the configured
        /// SQLiteAppDatabase, and then "MyApp.db". Example: both are null and the config name is
        /// empty, so the file is the database folder combined with MyApp.db.
        /// </summary>
        public SQLiteManager(String path, String name) {
            var fileHelper = DependencyService.Get<IFileHelper>();
            if (String.IsNullOrWhiteSpace(path)) {
                path = fileHelper.GetDatabaseFolder;
            }
            if (String.IsNullOrWhiteSpace(name)) {
                name = StaticConfig.ConfigData.App.SQLiteAppDatabase;
            }
            if (String.IsNullOrWhiteSpace(name)) {
                name = "MyApp.db";
            }
            fileHelper.CreateFolder(path);
            String file = Path.Combine(path, name);
            try {
                Logger.Instance.Debug($"Create connection to '{file}'");
                CurrentDataBase = new SQLiteAsyncConnection(file);
            } catch (Exception e) {
                // Any connection failure is rethrown with the file path in the message and the
                // original exception as inner exception.
                throw new SQLiteManagerException($"Error in create connection to '{file}'", e);
            }
        }
    }

    class SQLiteManagerException : Exception {
        public SQLiteManagerException(String message, Exception innerException) : base(message, innerException) {
        }
    }
}
