using Xamarin.Forms;

namespace MobileFramework.Engine.Picture
{
    /// <summary>
    /// Exposes a Xamarin.Forms ImageSource through a read-only property.
    /// </summary>
    public interface IImageSource
    {
        ImageSource GetImageSource { get; }
    }
}
