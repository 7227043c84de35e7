// Stands in for what Xamarin.Forms.Forms.Init sets up on an Android phone: Device.PlatformServices,
// the system styles, the screen info and the animation ticker, all driven by the MainThread queue.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DeviceStandIn
{
    class PlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !MainThread.IsMainThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light in this stub, whereas the Android platform reads the phone's night mode and
        /// can report Dark.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainThread.BeginInvoke(action);

        public Ticker CreateTicker() => new MainThreadTicker();

        /// <summary>The loaded assemblies, with the app and everything it references loaded first.</summary>
        public Assembly[] GetAssemblies()
        {
            var seen = new HashSet<string>();
            var pending = new Stack<Assembly>(new[] { typeof(MobileApp.App).Assembly, typeof(PlatformServices).Assembly });
            while (pending.Count > 0)
            {
                var assembly = pending.Pop();
                if (!seen.Add(assembly.FullName))
                    continue;
                foreach (var name in assembly.GetReferencedAssemblies())
                {
                    if (name.Name.StartsWith("System") || name.Name.StartsWith("Microsoft") || name.Name == "netstandard" || name.Name == "mscorlib")
                        continue;
                    try { pending.Push(Assembly.Load(name)); } catch (FileNotFoundException) { }
                }
            }
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>Android's sizes in dp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // targetElementType and useOldSizes are ignored here, whereas on Android useOldSizes
            // switches to the older, smaller sizes.
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>No renderer measures here: text is taken as half its font size wide per character.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Only labels, buttons and entries get a size here; any other view reports 0 by 0,
            // where a real renderer would measure it. For example, 10 characters at size 14 are 70
            // wide. Under a width constraint of 30 that wraps to ceil(70/30) = 3 lines, giving 30
            // wide and 3 × 14 × 1.2 = 50.4 high.
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? (view as Entry)?.Placeholder;
            if (text == null)
                return new SizeRequest(new Size(0, 0));
            double fontSize = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? (view as Entry)?.FontSize ?? 14;
            double width = text.Length * fontSize * 0.5;
            double lines = 1;
            if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && width > widthConstraint)
            {
                lines = Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }
            return new SizeRequest(new Size(width, lines * fontSize * 1.2));
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            if (!response.IsSuccessStatusCode)
                return null;
            return await response.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage(Path.Combine(DeviceHost.DataFolder, "isolated"));

        public void OpenUriAction(Uri uri) => DeviceHost.Open("uri", uri.ToString());

        public void QuitApplication() => DeviceHost.Quit("QuitApplication");

        /// <summary>The callback runs on the main thread every interval until it returns false.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            void Tick()
            {
                if (callback())
                    MainThread.Post(interval, Tick);
            }
            MainThread.Post(interval, Tick);
        }
    }

    /// <summary>Animation ticks: every 16 ms on the main thread while enabled.</summary>
    class MainThreadTicker : Ticker
    {
        int generation;

        protected override void EnableTimer()
        {
            int mine = ++generation;
            void Tick()
            {
                if (mine != generation)
                    return;
                SendSignals();
                MainThread.Post(TimeSpan.FromMilliseconds(16), Tick);
            }
            MainThread.Post(TimeSpan.FromMilliseconds(16), Tick);
        }

        protected override void DisableTimer() => generation++;
    }

    /// <summary>The app's private storage for Xamarin.Forms (image cache), a folder of the data folder.</summary>
    class IsolatedStorage : IIsolatedStorageFile
    {
        readonly string root;

        public IsolatedStorage(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>The platform's text styles (Device.Styles), in Android's sizes.</summary>
    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            void Add(string key, NamedSize size) =>
                resources[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) } } };
            Add(Device.Styles.TitleStyleKey, NamedSize.Title);
            Add(Device.Styles.SubtitleStyleKey, NamedSize.Subtitle);
            Add(Device.Styles.BodyStyleKey, NamedSize.Body);
            Add(Device.Styles.CaptionStyleKey, NamedSize.Caption);
            Add(Device.Styles.ListItemTextStyleKey, NamedSize.Medium);
            Add(Device.Styles.ListItemDetailTextStyleKey, NamedSize.Small);
            return resources;
        }
    }

    /// <summary>The screen: the same as Display (1080 x 1920 px at 2.625 px per dp).</summary>
    class ScreenInfo : Xamarin.Forms.Internals.DeviceInfo
    {
        public override Size PixelScreenSize => new Size(Display.PixelWidth, Display.PixelHeight);

        public override Size ScaledScreenSize => new Size(Display.PixelWidth / Display.PixelScale, Display.PixelHeight / Display.PixelScale);

        public override double ScalingFactor => Display.PixelScale;
    }
}
