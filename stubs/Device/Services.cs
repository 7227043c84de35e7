// Stands in for the Android project's DependencyService implementations of the MobileFramework
// platform interfaces. Everything they keep lives in the device's data folder (DeviceHost.DataFolder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MobileFramework.Config;
using MobileFramework.Localization;
using MobileFramework.OnPlatform;
using MobileFramework.OnPlatform.DeviceInfo;
using Xamarin.Forms;

namespace DeviceStandIn
{
    /// <summary>The log: DEVICE_DATA/device.log (also stderr when DEVICE_LOG=console).</summary>
    class LogService : ILogService
    {
        static readonly object gate = new object();
        static readonly bool toConsole = Environment.GetEnvironmentVariable("DEVICE_LOG") == "console";

        void Write(string level, string tag, string message, Exception e = null)
        {
            var line = $"{DateTime.Now:HH:mm:ss.fff} {level} {tag}: {message}{(e != null ? Environment.NewLine + e : "")}";
            lock (gate)
            {
                File.AppendAllText(Path.Combine(DeviceHost.DataFolder, "device.log"), line + Environment.NewLine);
                if (toConsole)
                    Console.Error.WriteLine(line);
            }
        }

        public void Debug(string tag, string message) => Write("D", tag, message);
        public void Info(string tag, string message) => Write("I", tag, message);
        public void Error(string tag, string message) => Write("E", tag, message);
        public void Error(string tag, string message, Exception e) => Write("E", tag, message, e);
        public void Warn(string tag, string message) => Write("W", tag, message);
        public void Warn(string tag, string message, Exception e) => Write("W", tag, message, e);
    }

    /// <summary>App and device identity. The ids are made once and kept in the data folder.</summary>
    class PlatformHelper : IPlatformHelper
    {
        static Version Version => typeof(MobileApp.App).Assembly.GetName().Version;

        static string StoredId(string file)
        {
            var path = Path.Combine(DeviceHost.DataFolder, file);
            if (!File.Exists(path))
                File.WriteAllText(path, Guid.NewGuid().ToString("N"));
            return File.ReadAllText(path);
        }

        public string GetAdvertisingIdentifier => StoredId("advertising.id");
        public bool IsAdvertisingTrackingEnabled => false;
        public string GetDeviceIdCustom => StoredId("android.id");
        public string AppVersion => Version.ToString(3);
        public int AppVersionNumber => Version.Major * 10000 + Version.Minor * 100 + Version.Build;
        public string GetPackageName => "mobileapp";
        public string GetHarwareMachine => Display.Model;
        public void KillApplication() => DeviceHost.Quit("KillApplication");
        public Assembly GetCurrentAssembly => typeof(PlatformHelper).Assembly;
        public List<Assembly> GetAppAssemblies => new[] { "MobileApp", "Module", "MobileFramework" }.Select(Assembly.Load).ToList();

        public Task<bool> LaunchUri(Uri uri)
        {
            DeviceHost.Open("uri", uri.ToString());
            return Task.FromResult(true);
        }
    }

    /// <summary>Colours the navigation bar as the theme says; the splash has nothing to hide here.</summary>
    class StaticDesignerPlatform : IStaticDesignerPlatform
    {
        public void CompleteAction() { }

        public void SetupStatusBar(NavigationPage page)
        {
            page.BarBackgroundColor = StaticDesigner.DesignData.App.ConvertedNavigationBarColor;
        }
    }

    /// <summary>The phone's language: DEVICE_CULTURE, else it-IT.</summary>
    class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo() => new CultureInfo(Environment.GetEnvironmentVariable("DEVICE_CULTURE") ?? "it-IT");

        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
        }
    }

    /// <summary>The app's folders, all under the data folder; opening a document records it.</summary>
    class FileHelper : IFileHelper
    {
        static string Folder(string name)
        {
            var path = Path.Combine(DeviceHost.DataFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public string GetAppFolder => Folder("files");
        public string GetDocFolder => Folder("Documents");
        public string GetDownloadFolder => Folder("Download");
        public string GetDatabaseFolder => Folder("databases");
        public string GetLibFolder => Folder("Library");
        public string GetLibPreferencesFolder => Folder(Path.Combine("Library", "Preferences"));
        public string GetLibCachesFolder => Folder(Path.Combine("Library", "Caches"));
        public string GetTempFolder => Folder("cache");
        public string GetSafeResourcesFolder => Folder("SafeResources");

        public void CreateFolder(string path) => Directory.CreateDirectory(path);

        public bool Exists(string path) => File.Exists(path) || Directory.Exists(path);

        /// <summary>Returns the file's full path; an existing file is kept when overwrite is false.</summary>
        public string SaveText(string path, string filename, string text, bool overwrite = true) =>
            Save(path, filename, file => File.WriteAllText(file, text), overwrite);

        public string LoadText(string path, string filename)
        {
            var file = Path.Combine(path, filename);
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        public string SaveBytes(string path, string filename, byte[] bytes, bool overwrite = true) =>
            Save(path, filename, file => File.WriteAllBytes(file, bytes), overwrite);

        public string SaveBytes(string path, string filename, string text, bool overwrite = true) =>
            SaveText(path, filename, text, overwrite);

        static string Save(string path, string filename, Action<string> write, bool overwrite)
        {
            Directory.CreateDirectory(path);
            var file = Path.Combine(path, filename);
            if (overwrite || !File.Exists(file))
                write(file);
            return file;
        }

        public Task<bool> OpenDocumentWithDefaultApp(string filePath, bool chooser = false, bool showErrorDialog = true)
        {
            if (File.Exists(filePath))
            {
                DeviceHost.Open("document", filePath);
                return Task.FromResult(true);
            }
            if (showErrorDialog)
                UserDialogs.Instance.Alert(new AlertConfig().SetMessage("Impossibile aprire il documento: " + Path.GetFileName(filePath)).SetOkText("OK"));
            return Task.FromResult(false);
        }

        public bool CheckPermission() => true;
    }

    /// <summary>The keystore: credentials per app key and user, in DEVICE_DATA/credentials.json.</summary>
    class SecurityStore : ISecurityStore
    {
        static readonly object gate = new object();

        public string DefaultUiAppKey { get; set; }

        static string File => Path.Combine(DeviceHost.DataFolder, "credentials.json");

        static Dictionary<string, Dictionary<string, Credential>> Read() =>
            System.IO.File.Exists(File)
                ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, Credential>>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, Dictionary<string, Credential>>();

        void Change(string uiAppKey, Action<Dictionary<string, Credential>> change)
        {
            lock (gate)
            {
                var all = Read();
                var key = uiAppKey ?? DefaultUiAppKey ?? "";
                if (!all.TryGetValue(key, out var users))
                    all[key] = users = new Dictionary<string, Credential>();
                change(users);
                System.IO.File.WriteAllText(File, JsonSerializer.Serialize(all));
            }
        }

        public Task SaveCredentialsAsync(Credential credential, string uiAppKey = null)
        {
            Change(uiAppKey, users => users[credential.Username] = new Credential { Username = credential.Username, Password = credential.Password });
            return Task.CompletedTask;
        }

        /// <summary>Never null: an unknown user gives a credential with no password.</summary>
        public Credential LoadCredentials(string username, string uiAppKey = null)
        {
            lock (gate)
            {
                if (Read().TryGetValue(uiAppKey ?? DefaultUiAppKey ?? "", out var users) && username != null && users.TryGetValue(username, out var credential))
                    return credential;
                return new Credential { Username = username };
            }
        }

        public void UpdatePropertyPassword(string username, string password, string uiAppKey = null) =>
            Change(uiAppKey, users => users[username] = new Credential { Username = username, Password = password });

        public void DeleteCredentials(string username, string uiAppKey = null) =>
            Change(uiAppKey, users => users.Remove(username));
    }

    /// <summary>The screen of a common Android phone: 1080 x 1920 px, 420 dpi.</summary>
    class Display : IDisplay
    {
        public const string Model = "DeviceStandIn";
        public const int PixelWidth = 1080, PixelHeight = 1920;
        public const double PixelScale = 2.625, Dpi = 420;

        public int Height => PixelHeight;
        public int Width => PixelWidth;
        public double Xdpi => Dpi;
        public double Ydpi => Dpi;
        public double Scale => PixelScale;
        public double WidthRequestInInches(double inches) => inches * Xdpi / Scale;
        public double HeightRequestInInches(double inches) => inches * Ydpi / Scale;
        public int DrawableGridHeight => (int)(PixelHeight / PixelScale);
        public int DrawableGridWidth => (int)(PixelWidth / PixelScale);
    }

    /// <summary>No App Center here: starting records what was asked, events go to the log.</summary>
    class AppCenterHelper : IAppCenterHelper
    {
        public bool AnalyticsStarted { get; private set; }
        public bool CrashesStarted { get; private set; }
        public bool HasCrashedInLastSession => false;
        public bool Started { get; private set; }

        public void StartAsync(string key, bool startCrashes, bool startAnalytics)
        {
            Started = !string.IsNullOrWhiteSpace(key);
            CrashesStarted = Started && startCrashes;
            AnalyticsStarted = Started && startAnalytics;
        }

        public void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            DependencyService.Get<ILogService>().Info("AppCenter", "event " + name + Describe(properties));

        public void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            DependencyService.Get<ILogService>().Error("AppCenter", "error" + Describe(properties), exception);

        static string Describe(IDictionary<string, string> properties) =>
            properties == null ? "" : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>Other apps and settings screens: each launch is recorded as what it would open.</summary>
    class LaunchHelper : ILaunchHelper
    {
        public void MakeDialCall(string phoneNumber) => DeviceHost.Open("dial", "tel:" + phoneNumber);
        public void SendEmailTo(string mailAddress, string mailTo = null, string mailObject = null) =>
            DeviceHost.Open("mail", "mailto:" + mailAddress + (mailObject != null ? "?subject=" + Uri.EscapeDataString(mailObject) : ""));
        public void ApplicationSettings() => DeviceHost.Open("settings", "android.settings.APPLICATION_DETAILS_SETTINGS");
        public void LocalizationSettings() => DeviceHost.Open("settings", "android.settings.LOCALE_SETTINGS");
        public void WiFiSettings() => DeviceHost.Open("settings", "android.settings.WIFI_SETTINGS");
        public void OpenDefaultBrowser(string url) => DeviceHost.Open("browser", url);
    }

    class Share : IShare
    {
        public Task Show(string title, string message, string filePath)
        {
            DeviceHost.Open("share", filePath);
            return Task.CompletedTask;
        }
    }

    /// <summary>No speaker: a sound is printed.</summary>
    class AudioHelper : IAudioHelper
    {
        public bool PlayMp3File(string filename) => Play(filename);
        public bool PlayWavFile(string filename) => Play(filename);

        static bool Play(string filename)
        {
            DeviceHost.Print("[sound] " + filename);
            return true;
        }
    }
}
