/*
 * Builds a placeholder page with a message, or a fixed default when the text is null. It also
 * shows the screen size from the platform IDisplay service and the app and OS versions from the
 * engine's device info.
 */
using MobileFramework.Engine;
using MobileFramework.OnPlatform.DeviceInfo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileFramework.Forms.StandardPage
{
    public partial class Dummy : ContentPage
    {
        public Dummy() : this(null)
        {
        }
        public Dummy(string text)
        {
            InitializeComponent();
            message.Text = text ?? "Dummy page :P";

            // GlobalInstance returns the shared registered implementation rather than a new
            // instance per call.
            var device = DependencyService.Get<IDisplay>(DependencyFetchTarget.GlobalInstance);
            width.Text = "Screen width: " + device.Width + " dp";
            height.Text = "Screen height: " + device.Height + " dp";

            var app = AppEngine.Instance;
            appVersion.Text = "App version: " + app.DeviceInfo.AppVersion;
            osVersion.Text = "OS version: " + app.DeviceInfo.OSVersion.ToString();
        }
    }
}
