/*
 * A non-modal page that fills itself with the platform-dependent PDF viewer for a URI, which is
 * treated as a file unless a type is given. Unlike ShowPdfModal, it has no share or close
 * commands.
 */
using MobileFramework.Forms.Renderer;
using Xamarin.Forms;

namespace MobileFramework.Forms.StandardPage
{
    public class ShowPdfPage : ContentPage
    {
        public ShowPdfPage(string uri, UriType type = UriType.File)
        {
            // All padding is zero so the viewer can use the full page area.
            Padding = new Thickness(0, 0, 0, 0);

            var mylayout = new StackLayout();

            //platform-dependent PDF viewer
            var pdfcontrol = new ShowPdfWebView
            {
                Uri = uri
                ,UriType = type
                ,HorizontalOptions = LayoutOptions.FillAndExpand
                ,VerticalOptions = LayoutOptions.FillAndExpand
            };
            mylayout.Children.Add(pdfcontrol);
            Content = mylayout;
        }
    }
}
