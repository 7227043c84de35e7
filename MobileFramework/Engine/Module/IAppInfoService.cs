/*
 * Supplies the app and vendor logos as Xamarin.Forms image sources.
 */
using Xamarin.Forms;

namespace MobileFramework.Engine.Module
{
    public interface IAppInfoService
    {
        ImageSource LogoAppImageSource { get; }
        ImageSource LogoVendorImageSource { get; }
    }
}
