/*
 * Builds a view for an IPicture. Iconize pictures become an Iconize IconImage in the given color.
 * Every other kind becomes an FFImageLoading CachedImage whose source comes from the matching
 * picture subclass. Both are centered, use the requested size and have a minimum of 20 in each
 * direction.
 */
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using MobileFramework.Config;
using MobileFramework.Engine.Picture;
using MobileFramework.Localization;
using Xamarin.Forms;
using FormsPlugin.Iconize;

namespace MobileFramework.Engine.Picture
{
    public class PictureSupport
    {
        public static PictureSupport Instance { get; } = new PictureSupport();
        public View Paint(IPicture picture, double width, double height, Color color)
        {
            //Iconize
            if (picture.ResourceType == ResourceType.Iconize)
            {
                var iconize = new IconImage()
                {
                    Icon = ((PictureIconize)picture).IconSource,
                    IconColor = color
                };
                iconize.WidthRequest = width;
                iconize.HeightRequest = height;
                iconize.HorizontalOptions = LayoutOptions.Center;
                iconize.VerticalOptions = LayoutOptions.Center;
                iconize.IsVisible = true;
                iconize.MinimumHeightRequest = 20;
                iconize.MinimumWidthRequest = 20;
                return iconize;
            }
            else
            {
                ImageSource imageSource = null;

                switch (picture.ResourceType)
                {
                    case ResourceType.Source:
                    // Any unknown ResourceType is handled as a PictureSource.
                    default:
                        imageSource = ((PictureSource)picture).GetImageSource;
                        break;
                    case ResourceType.FromFile:
                        imageSource = ((PictureFromFile)picture).GetImageSource;
                        break;
                    case ResourceType.FromLocalResource:
                        imageSource = ((PictureFromLocalResource)picture).GetImageSource;
                        break;
                    case ResourceType.FromAppResource:
                        imageSource = ((PictureFromAppResource)picture).GetImageSource;
                        break;
                    case ResourceType.FromUrl:
                        imageSource = ((PictureFromUrl)picture).GetImageSource;
                        break;
                }


                var content = new CachedImage
                {
                    Source = imageSource,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                content.WidthRequest = width;
                content.HeightRequest = height;
                content.IsVisible = true;
                content.MinimumHeightRequest = 20;
                content.MinimumWidthRequest = 20;
                // Retries a failed load twice, 250 ms apart, and caches the image in memory and on
                // disk.
                content.RetryCount = 2;
                content.RetryDelay = 250;
                content.CacheType = CacheType.All;
                return content;
            }
        }
    }
}
