using System;
using System.Diagnostics;
using System.Reflection;
using Acr.UserDialogs;
using MobileFramework.Engine;
using MobileFramework.Localization;
using MobileFramework.OnPlatform;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MobileFramework.Config
{
    /// <summary>
    /// Configuration data manager access
    /// </summary>
    [Preserve(AllMembers = true)]
    public class StaticConfig
    {
        /// <summary>
        /// Access the Json configuration file
        /// </summary>
        public static JObject AppConfig { get; private set; }

        /// <summary>
        /// Access the configuration as reserialized structure
        /// </summary>
        public static ConfigData ConfigData { get; private set; }

        /// <summary>
        /// Main Application Project
        /// </summary>
        public static ApplicationProject MainApplicationProject { get; private set; }

        /// <summary>
        /// Platform Application Project
        /// </summary>
        public static ApplicationProject PlatformApplicationProject { get; private set; }

        /// <summary>
        /// Assembly resources shortcut
        /// </summary>
        public static Assembly AssemblyResources { get; private set; }

        /// <summary>
        /// Build package name
        /// </summary>
        public static string BuildPackageName { get; private set; }

        /// <summary>
        /// Verify the Application is running in debug mode
        /// </summary>
        public static bool IsDebug { get; private set; } = false;

        /// <summary>
        /// Setup of the App assembly and json configuration file
        /// </summary>
        /// <param name="assembly">Assembly of namespace</param>
        /// <param name="_namespace">Application name space</param>
        /// <param name="jsonName">Name of the configuration file, if <i>null<i> or less the method use the package name as the file name</param>
        public static bool InitializeApp(Assembly assembly, string _namespace, string jsonName = null, string path = "Config.json")
        {
            // Log
            Logger.Instance.Debug("Initialize StaticConfig with App assembly");

            // Setting App project
            MainApplicationProject = new ApplicationProject()
            {
                Assembly = assembly,
                Namespace = _namespace
            };

            // Regognizing if the application is running in debug mode
            IPlatformHelper _platformHelper = DependencyService.Get<IPlatformHelper>();
            // The package name also becomes the default config file name when jsonName is not
            // given.
            BuildPackageName = _platformHelper.GetPackageName;

            // Check fo the configuration Json file name
            if (String.IsNullOrWhiteSpace(jsonName))
                jsonName = BuildPackageName;

            // Main application configuration file
            string filename = MainApplicationProject.Namespace + "." + path + "." + jsonName + "-Config.json";
            // Resource name is Namespace.path.jsonName-Config.json. For example, namespace "App",
            // the default path and package "p" give "App.Config.json.p-Config.json".
            var jsonStream = MainApplicationProject.Assembly.GetManifestResourceStream(filename);

            // Check if found the configuration file
            if (jsonStream == null)
            {
                // A missing file is only logged here, leaving AppConfig null; the null check below
                // stops startup.
                Logger.Instance.Error($"\n\n------------------------------------------------------------------------------------------------------------------------------------\nMissing configuration file '{filename}', check file properties => Build Action := Embedded Resource\n------------------------------------------------------------------------------------------------------------------------------------");
                Logger.Instance.Error($"Missing configuration file '{filename}'", true);
                // Lists the embedded resource names so a wrong name or build action can be
                // spotted.
                StaticDesigner.Support.PrintResourceName(MainApplicationProject.Assembly);
            }
            else
            {
                try
                {
                    using (var sr = new System.IO.StreamReader(jsonStream))
                    using (var reader = new JsonTextReader(sr))
                    {
                        // A root that is not a JSON object throws a cast error, which the catch
                        // only logs.
                        AppConfig = (JObject)JToken.ReadFrom(reader);
                    }
                }
                catch (Exception exc)
                {
                    Logger.Instance.Error($"Error parsing json file '{filename}'", exc, true);
                }
            }

            // Add platform configuration
            if (PlatformApplicationProject != null)
            {
                // App configuration file
                filename = PlatformApplicationProject.Namespace + "." + path + "." + jsonName + "-Config.json";
                jsonStream = PlatformApplicationProject.Assembly.GetManifestResourceStream(filename);

                // Check if found the configuration file
                if (jsonStream == null)
                {
                    Logger.Instance.Error($"\n\n------------------------------------------------------------------------------------------------------------------------------------\nMissing configuration file '{filename}', check file properties => Build Action := Embedded Resource\n------------------------------------------------------------------------------------------------------------------------------------");
                    Logger.Instance.Error($"Missing configuration file '{filename}'", true);
                    StaticDesigner.Support.PrintResourceName(PlatformApplicationProject.Assembly);
                }
                else
                {
                    try
                    {
                        using (var sr = new System.IO.StreamReader(jsonStream))
                        using (var reader = new JsonTextReader(sr))
                        {
                            var jAppPlatformConfig = (JObject)JToken.ReadFrom(reader);
                            // Platform values override main values for the same keys, and arrays
                            // are unioned rather than replaced. If the main file failed to load,
                            // AppConfig is null here and the merge throws; the catch logs it.
                            AppConfig.Merge(jAppPlatformConfig, new JsonMergeSettings
                            {
                                MergeArrayHandling = MergeArrayHandling.Union
                            });
                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.Instance.Error($"Error parsing json file '{filename}'", exc, true);
                    }
                }
            }

            // Without any configuration the app cannot continue: an alert is shown and the app is
            // killed when it is acknowledged.
            if (AppConfig == null)
            {
                UserDialogs.Instance.Alert(new AlertConfig()
                    .SetTitle("StaticConfig")
                    .SetMessage("Not valid configuration file found; chekc name or build action (Embedder Resource): Exit!")
                    .SetAction(() =>
                    {
                        _platformHelper.KillApplication();
                    }));

                // Returns right after showing the alert, before the user dismisses it, so the
                // caller must stop on false.
                return false;
            }

            // Re-serialize data
            ConfigData = AppConfig.ToObject<ConfigData>();

            // Log
            Logger.Instance.Debug("StaticConfig inizialization with success!");

            return true;
        }

        /// <summary>
        /// Set up the  platform implementation resource, only needed to reference the configuration file {Config.json}
        /// </summary>
        /// <param name="assembly">Assembly of namespace</param>
        /// <param name="_namespace">Application name space</param>
        public static void InitializePlatform(Assembly assembly, string _namespace)
        {
            // Platform project
            PlatformApplicationProject = new ApplicationProject()
            {
                Assembly = assembly,
                Namespace = _namespace
            };
        }

        /// <summary>
        /// Create dependency avalable to the TranslateExtention
        /// </summary>
        /// <param name="type"></param>
        public static void InitializeTranslation(Type type)
        {
            // Sets a static on TranslateExtension, so the latest call wins for the whole app.
            TranslateExtension.GlobalLocalizationCoordinate = new LocalizationCoordinate(type);
        }

        /// <summary>
        /// Add a new translation support
        /// </summary>
        /// <param name="type"></param>
        public static void AddAppTranslation(Type type)
        {
            // Replaces any earlier app translation source, rather than adding alongside it.
            TranslateExtension.AppLocalizationCoordinate = new LocalizationCoordinate(type);
        }

        #region Debug purpose and support

        /// <summary>
        /// Helper class for debug and support task
        /// </summary>
        public static readonly StaticConfigSupport Support = new StaticConfigSupport();

      
        /// <summary>
        /// Recognizement of debug mode
        /// </summary>
        [Conditional("DEBUG")]
        public static void DebugRecognition()
        {
            // Calls to this method are removed when DEBUG is not defined at the call site, so
            // IsDebug stays false there.
            IsDebug = true;
        }

        #endregion Debug purpose and support
    }

    /// <summary>
    /// Structure for the application reference resource and name space
    /// </summary>
    public class ApplicationProject
    {
        /// <summary>
        /// Assembly class object reference
        /// </summary>
        public Assembly Assembly { get; set; }

        /// <summary>
        /// Application reference name space
        /// </summary>
        public string Namespace { get; set; }
    }
}
