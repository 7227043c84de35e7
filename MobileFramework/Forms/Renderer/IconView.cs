/*
 * Bare View carrying a Foreground color and a Source string as bindable properties; it draws
 * nothing itself and defines no layout.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.Renderer
{

    public class IconView : View
    {
        public static readonly BindableProperty ForegroundProperty = BindableProperty.Create("Foreground", typeof(Color),
            typeof(IconView), new Color());

        public Color Foreground
        {
            get { return (Color)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        /// <summary>
        /// Registered without a default value, so Source reads null until assigned.
        /// </summary>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(string), typeof(IconView));

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
    }

}
