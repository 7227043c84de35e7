// Stands in for the Android phone that runs the app: Forms.Init and the platform registrations of
// MainActivity, the app's launch, and the renderers' part in the page lifecycle (Appearing /
// Disappearing as pages come and go). It prints what a person would see: pages and dialogs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using MobileFramework.Config;
using MobileFramework.Localization;
using MobileFramework.OnPlatform;
using MobileFramework.OnPlatform.DeviceInfo;
using Plugin.DeviceInfo;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DeviceStandIn
{
    public static class DeviceHost
    {
        static readonly object gate = new object();
        static readonly List<string> opened = new List<string>();
        static readonly List<Exception> errors = new List<Exception>();
        static List<Page> visible = new List<Page>();
        static Page lastShown;
        static bool initialized;

        /// <summary>Where the app's files go (DEVICE_DATA, else a folder in the temp dir).</summary>
        public static string DataFolder { get; private set; }

        /// <summary>Where pages, dialogs and launches are printed.</summary>
        public static TextWriter Output { get; set; } = Console.Out;

        public static Application App { get; private set; }

        /// <summary>Set when the app closed itself (KillApplication, QuitApplication).</summary>
        public static bool Closed { get; private set; }

        /// <summary>The URLs and files the app handed to other apps (browser, PDF viewer, share...), oldest first.</summary>
        public static IReadOnlyList<string> Opened { get { lock (gate) return opened.ToArray(); } }

        /// <summary>Exceptions that escaped main-thread actions (on a phone each would be a crash).</summary>
        public static IReadOnlyList<Exception> Errors { get { lock (gate) return errors.ToArray(); } }

        public static string DefaultDataFolder =>
            Environment.GetEnvironmentVariable("DEVICE_DATA") ?? Path.Combine(Path.GetTempPath(), "mobileapp-device");

        /// <summary>
        /// Sets the phone up (once per process) and launches the app on the calling thread, which
        /// becomes the main thread. A later call is a relaunch: the old app is dropped as a killed
        /// process would be, and the new one runs on the given folder (the same folder keeps the
        /// stored session, a new folder is a new phone).
        /// </summary>
        public static void Start(string dataFolder = null)
        {
            MainThread.RunAsMain(() =>
            {
                if (initialized)
                    Reset();
                DataFolder = Path.GetFullPath(dataFolder ?? DefaultDataFolder);
                Directory.CreateDirectory(DataFolder);
                if (!initialized)
                {
                    Init();
                    initialized = true;
                }
                CrossDeviceInfo.Current = new DeviceInfoImplementation
                {
                    Id = DependencyService.Get<IPlatformHelper>().GetDeviceIdCustom,
                    IsDevice = true,
                    Model = Display.Model,
                    Manufacturer = "DeviceStandIn",
                    DeviceName = "DeviceStandIn",
                    VersionNumber = new Version(11, 0),
                };
                App = new MobileApp.App();
                App.SendStart();
                SyncPages();
                return 0;
            });
        }

        static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            Device.Info = new ScreenInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.RegisterSingleton<ILogService>(new LogService());
            DependencyService.RegisterSingleton<IPlatformHelper>(new PlatformHelper());
            DependencyService.RegisterSingleton<IStaticDesignerPlatform>(new StaticDesignerPlatform());
            DependencyService.RegisterSingleton<ILocalize>(new Localize());
            DependencyService.RegisterSingleton<IFileHelper>(new FileHelper());
            DependencyService.RegisterSingleton<ISecurityStore>(new SecurityStore());
            DependencyService.RegisterSingleton<IDisplay>(new Display());
            DependencyService.RegisterSingleton<IAppCenterHelper>(new AppCenterHelper());
            DependencyService.RegisterSingleton<ILaunchHelper>(new LaunchHelper());
            DependencyService.RegisterSingleton<IShare>(new Share());
            DependencyService.RegisterSingleton<IAudioHelper>(new AudioHelper());
            UserDialogs.DialogOpened += PrintDialog;
            MainThread.AfterEachAction = SyncPages;
            MainThread.OnError = Crash;
        }

        /// <summary>Drops the old app as a killed process: its queue, dialogs, pages and database connections.</summary>
        static void Reset()
        {
            MainThread.Clear();
            foreach (var dialog in UserDialogs.OpenDialogs)
                dialog.Dispose();
            SQLite.SQLiteAsyncConnection.ResetPool();
            visible = new List<Page>();
            lastShown = null;
            Closed = false;
            lock (gate)
            {
                opened.Clear();
                errors.Clear();
            }
        }

        /// <summary>Runs the main thread on the calling thread for the given time.</summary>
        public static void Pump(TimeSpan duration) => MainThread.Pump(() => false, duration);

        /// <summary>Runs the main thread on the calling thread until condition holds; false on timeout.</summary>
        public static bool RunUntil(Func<bool> condition, TimeSpan timeout) => MainThread.Pump(condition, timeout);

        /// <summary>
        /// The page the user sees: top modal, else the main page, through the side menu when it is
        /// open, else the detail, and tab and navigation stack tops.
        /// </summary>
        public static Page CurrentPage
        {
            get
            {
                var page = RootPage;
                while (true)
                {
                    var inner = page is MasterDetailPage md ? (md.IsPresented ? md.Master : md.Detail)
                        : page is FlyoutPage f ? (f.IsPresented ? f.Flyout : f.Detail)
                        : (page as IPageContainer<Page>)?.CurrentPage;
                    if (inner == null)
                        return page;
                    page = inner;
                }
            }
        }

        static Page RootPage
        {
            get
            {
                var main = Application.Current?.MainPage;
                var modals = main?.Navigation.ModalStack;
                return modals != null && modals.Count > 0 ? modals[modals.Count - 1] : main;
            }
        }

        /// <summary>The shown pages, outermost first: every one the renderers keep on screen.</summary>
        static List<Page> VisiblePages()
        {
            var pages = new List<Page>();
            void Walk(Page page)
            {
                if (page == null || pages.Contains(page))
                    return;
                pages.Add(page);
                if (page is MasterDetailPage md)
                {
                    Walk(md.Master);
                    Walk(md.Detail);
                }
                else if (page is FlyoutPage f)
                {
                    Walk(f.Flyout);
                    Walk(f.Detail);
                }
                else
                    Walk((page as IPageContainer<Page>)?.CurrentPage);
            }
            Walk(RootPage);
            return pages;
        }

        /// <summary>
        /// What the renderers do: a page that left the screen gets Disappearing, one that came on
        /// screen gets Appearing (outermost first), and the user sees the new page.
        /// </summary>
        static void SyncPages()
        {
            for (int round = 0; round < 20; round++)
            {
                var now = VisiblePages();
                if (now.SequenceEqual(visible))
                    break;
                var before = visible;
                visible = now;
                foreach (var page in before.AsEnumerable().Reverse().Where(p => !now.Contains(p)))
                    ((IPageController)page).SendDisappearing();
                foreach (var page in now.Where(p => !before.Contains(p)))
                    ((IPageController)page).SendAppearing();
            }
            var shown = CurrentPage;
            if (shown != null && shown != lastShown)
            {
                lastShown = shown;
                Print($"[page] {shown.GetType().Name} \"{shown.Title}\"");
            }
        }

        static void PrintDialog(DialogRecord dialog)
        {
            var text = string.Join(": ", new[] { dialog.Title, dialog.Message }.Where(t => !string.IsNullOrEmpty(t)));
            var buttons = dialog.Buttons.Count > 0 ? "  [" + string.Join("] [", dialog.Buttons) + "]" : "";
            Print($"[{dialog.Kind}] {text}{buttons}");
        }

        static void Crash(Exception e)
        {
            lock (gate)
                errors.Add(e);
            Print("[crash] " + e);
        }

        internal static void Open(string kind, string target)
        {
            lock (gate)
                opened.Add(target);
            Print($"[open {kind}] {target}");
        }

        internal static void Quit(string how)
        {
            Closed = true;
            Print($"[app closed] {how}");
        }

        public static void Print(string line)
        {
            lock (gate)
                Output.WriteLine(line);
        }

        // ---- What a person does on the screen ----

        /// <summary>The hardware back button, as Android's activity passes it to the pages.</summary>
        public static void Back()
        {
            var main = Application.Current.MainPage;
            var modals = main.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                if (!modals[modals.Count - 1].SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
            }
            else if (!main.SendBackButtonPressed())
                Quit("back");
        }

        /// <summary>The hamburger button: opens (or closes) the side menu of the shown master-detail page.</summary>
        public static bool Menu()
        {
            var page = RootPage;
            while (page != null && !(page is MasterDetailPage) && !(page is FlyoutPage))
                page = (page as IPageContainer<Page>)?.CurrentPage;
            if (page is MasterDetailPage md)
                md.IsPresented = !md.IsPresented;
            else if (page is FlyoutPage f)
                f.IsPresented = !f.IsPresented;
            return page != null;
        }

        /// <summary>Taps the button with that text on the shown page (or a view with a tap gesture showing that text).</summary>
        public static bool Click(string text)
        {
            foreach (var element in Elements(CurrentPage))
            {
                if (element is Button button && button.Text == text && button.IsEnabled)
                {
                    ((IButtonController)button).SendClicked();
                    return true;
                }
                if (element is View view && ((view as Label)?.Text == text || Elements(view).OfType<Label>().Any(l => l.Text == text)))
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                    {
                        tap.SendTapped(view);
                        return true;
                    }
            }
            foreach (var item in Toolbar(CurrentPage))
                if (item.Text == text)
                {
                    ((IMenuItemController)item).Activate();
                    return true;
                }
            return false;
        }

        /// <summary>The toolbar items the page shows (an Iconize item can be hidden).</summary>
        static IEnumerable<ToolbarItem> Toolbar(Page page) =>
            page.ToolbarItems.Where(i => !(i is FormsPlugin.Iconize.IconToolbarItem icon) || icon.IsVisible);

        /// <summary>
        /// Taps row <paramref name="index"/> of the first list on the shown page; with <paramref name="text"/>,
        /// the tappable icon of that name or the button with that text in the row.
        /// </summary>
        public static bool Select(int index, string text = null)
        {
            var list = ListWithRow(index);
            if (list == null)
                return false;
            if (text != null)
            {
                var views = Elements(Row(list, index)).OfType<View>().ToList();
                if (views.OfType<Button>().FirstOrDefault(b => b.Text == text && b.IsEnabled) is Button button)
                {
                    ((IButtonController)button).SendClicked();
                    return true;
                }
                var view = views.FirstOrDefault(v => DescribeElement(v) == "[icon] " + text);
                var tap = view?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                tap?.SendTapped(view);
                return tap != null;
            }
            list.NotifyRowTapped(index, null);
            return true;
        }

        /// <summary>The first list on the shown page, if it has row <paramref name="index"/>.</summary>
        static ListView ListWithRow(int index)
        {
            var list = Elements(CurrentPage).OfType<ListView>().FirstOrDefault();
            return list?.ItemsSource == null || index < 0 || index >= list.ItemsSource.Cast<object>().Count() ? null : list;
        }

        /// <summary>The cell the list shows for row <paramref name="index"/> (the one its buttons and fields belong to).</summary>
        static Cell Row(ListView list, int index) => ((ITemplatedItemsView<Cell>)list).TemplatedItems[index];

        /// <summary>
        /// Types <paramref name="text"/> into the entry or editor whose placeholder is <paramref name="field"/>, on the
        /// shown page or, with <paramref name="row"/>, in that row of its first list: as the keyboard does, the field
        /// gets the focus, the text and then loses the focus (Focused, TextChanged, Unfocused).
        /// </summary>
        public static bool Type(string field, string text, int? row = null)
        {
            var list = row == null ? null : ListWithRow(row.Value);
            if (row != null && list == null)
                return false;
            var input = Elements(list == null ? CurrentPage : Row(list, row.Value)).OfType<InputView>()
                .FirstOrDefault(v => v.IsEnabled && string.Equals(v.Placeholder ?? "", field, StringComparison.OrdinalIgnoreCase));
            if (input == null)
                return false;
            ((IVisualElementController)input).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            ((IElementController)input).SetValueFromRenderer(input is Entry ? Entry.TextProperty : Editor.TextProperty, text);
            ((IVisualElementController)input).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            return true;
        }

        /// <summary>The visible elements of the page (or view), in order.</summary>
        public static IEnumerable<Element> Elements(Element root)
        {
            if (root == null)
                yield break;
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                if (child is VisualElement v && !v.IsVisible)
                    continue;
                yield return child;
                foreach (var inner in Elements(child))
                    yield return inner;
            }
        }

        /// <summary>What the page shows: its type and title, then one line per label, field, button and list row.</summary>
        public static List<string> Describe(Page page)
        {
            var lines = new List<string> { $"{page.GetType().Name} \"{page.Title}\"" };
            foreach (var item in Toolbar(page))
                lines.Add($"  [toolbar] {item.Text}");
            foreach (var element in Elements(page))
            {
                var line = DescribeElement(element);
                if (line != null)
                    lines.Add("  " + line);
                if (element is ListView list && list.ItemsSource != null)
                {
                    int row = 0;
                    foreach (var item in list.ItemsSource)
                        lines.Add($"  [row {row++}] " + DescribeRow(list, item));
                }
            }
            return lines;
        }

        static string DescribeElement(Element element)
        {
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText?.ToString() ?? label.Text;
                    return string.IsNullOrEmpty(text) ? null : text;
                case Button button:
                    return $"[button{(button.IsEnabled ? "" : ", disabled")}] {button.Text}";
                case FormsPlugin.Iconize.IconImage image when image.GestureRecognizers.Count > 0:
                    return $"[icon] {image.Icon}";
                case Entry entry:
                    return $"[entry] {entry.Placeholder}: {(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "****" : entry.Text)}";
                case Editor editor:
                    return $"[editor] {editor.Placeholder}: {editor.Text}";
                case Switch toggle:
                    return $"[switch] {(toggle.IsToggled ? "on" : "off")}";
                case Picker picker:
                    return $"[picker] {picker.Title}: {picker.SelectedItem}";
                case DatePicker date:
                    return $"[date] {date.Date.ToString(date.Format)}";
                case TimePicker time:
                    return $"[time] {time.Time}";
                default:
                    return null;
            }
        }

        /// <summary>A list row as its cell template shows it.</summary>
        static string DescribeRow(ListView list, object item)
        {
            var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
            var cell = template?.CreateContent() as Cell;
            if (cell == null)
                return item?.ToString();
            cell.BindingContext = item;
            cell.Parent = list;
            if (cell is TextCell textCell)
                return string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t)));
            if (cell is ViewCell viewCell)
                return string.Join(" | ", new[] { viewCell.View }.Concat(Elements(viewCell.View)).Select(DescribeElement).Where(t => t != null));
            return item?.ToString();
        }
    }
}
