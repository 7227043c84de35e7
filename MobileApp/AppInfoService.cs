using MobileFramework.Config;
using MobileFramework.Engine.Module;
using MobileFramework.Forms.StandardPage;
using Xamarin.Forms;

namespace MobileApp
{
    /// <summary>
    /// The app-information module: AppInfoPage with the app's and the vendor's logos.
    /// </summary>
    public class AppInfoService : AppModuleBase, IAppInfoService
    {
        public static readonly string NAME = "sys-info";

        public AppInfoService() : base(typeof(AppInfoPage), NAME) { }

        public ImageSource LogoAppImageSource => StaticDesigner.Support.GetImageFromAppResource("logoApp.png");

        public ImageSource LogoVendorImageSource => StaticDesigner.Support.GetImageFromAppResource("logoVendor.png");
    }
}
