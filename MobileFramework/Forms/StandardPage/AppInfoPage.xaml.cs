/*
 * Builds an information page about the app and device by filling its own properties in the
 * constructor and then binding the page to itself. Values come from appEngine's device info,
 * display and address helper, and display figures are formatted into text. BindingContext is set
 * before InitializeComponent so the XAML bindings read the filled values. The two logos then get
 * their images from the injected service and a shared square size.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileFramework.Config;
using MobileFramework.OnPlatform.DeviceInfo;
using MobileFramework.Engine.Module;
using MobileFramework.Engine;

namespace MobileFramework.Forms.StandardPage
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppInfoPage : ContentPageEngine
    {

		public AppDeviceInfo DeviceInfo { get; set; }
		public string ScreenPixel { get; set; }
		public string ScreenDpi { get; set; }
		public bool ShowScreenDpi { get; set; }
		public string ScreenScale { get; set; }
		public string Credits { get; set; }
		public string ServerUrl { get; set; }
		public bool DebugOnly { get; set; }
		public string ModelIcon { get; set; }
		public bool CutDeviceUUID { get; set; }
		public string DeviceUUId { get; set; }
        
        public AppInfoPage(IAppInfoService service)
        {
     		DeviceInfo = appEngine.DeviceInfo;

			IDisplay display = appEngine.DeviceInfo.Display;
			DebugOnly = StaticConfig.IsDebug;
			Credits = Localization.I18n.Translate("TEXT_CREDITS");
			ScreenPixel = display.Width + "x" + display.Height + " px";
			ScreenDpi = display.Xdpi.ToString("#,##0") + "x" + display.Ydpi.ToString("#,##0") + " dpi";
			ScreenScale = display.Scale.ToString("#,##0");
			ServerUrl = appEngine.AddressHelper.ServerAddress;
			// Screen density shows only in debug builds and when both densities are positive, so a
			// zero reading stays hidden.
			ShowScreenDpi = DebugOnly && display.Xdpi>0 && display.Ydpi>0;
			ModelIcon = AppEngine.PlatformSwitch("fa-apple", "fa-android");

            // A 36-character identifier keeps its last 16 characters (indexes 20 to 35), and
            // CutDeviceUUID records that it was shortened.
            if (DeviceInfo.DeviceUUId.Length > 16)
            {
                DeviceUUId = DeviceInfo.DeviceUUId.Substring(DeviceInfo.DeviceUUId.Length - 16, 16);
                CutDeviceUUID = true;
            }
            else
            {
                DeviceUUId = DeviceInfo.DeviceUUId;
                CutDeviceUUID = false;
            }

			this.BindingContext = this;

            InitializeComponent();
            
			// Each logo is square at 42% of the drawable grid width, truncated; for example, a
			// width of 300 gives 126.
			int size =(int)(display.DrawableGridWidth*0.42);

            logoQuarera.Source = service.LogoVendorImageSource;
            logoQuarera.WidthRequest = size;
            logoQuarera.HeightRequest = size;

            logoApp.Source = service.LogoAppImageSource;
            logoApp.WidthRequest = size; 
            logoApp.HeightRequest = size;
        }
    }
}
