/*
 * WebView subclass holding a Uri string and a UriType as bindable properties, with the type
 * defaulting to UriType.File.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.Renderer
{

    public class ShowPdfWebView : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create("Uri", typeof(string), typeof(ShowPdfWebView));
        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        /// <summary>
        /// The property is registered under the name "Type", while its CLR wrapper below is named
        /// UriType.
        /// </summary>
        public static readonly BindableProperty TypeProperty = BindableProperty.Create("Type", typeof(UriType), typeof(ShowPdfWebView), UriType.File);
        public UriType UriType
        {
            get { return (UriType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

    }

}
