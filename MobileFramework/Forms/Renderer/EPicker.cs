/*
 * Picker subclass that adds three bindable appearance properties: a disabled color, plus a
 * placeholder text and its color. Nothing in the class reads them, and it adds no behavior to
 * Picker.
 */
using Xamarin.Forms;


namespace MobileFramework.Forms.Renderer
{

    public class EPicker : Picker
    {
        public static readonly BindableProperty DisabledColorProperty = BindableProperty.Create("DisabledColor", typeof(Color), typeof(EPicker), Color.LightGray);
        public Color DisabledColor
        {
            get { return (Color)GetValue(DisabledColorProperty); }
            set { SetValue(DisabledColorProperty, value); }
        }

        /// <summary>
        /// No default is given, so Placeholder is null until set, while both color properties
        /// default to light gray.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(EPicker));
        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create("PlaceholderColor", typeof(Color), typeof(EPicker), Color.LightGray);
        public Color PlaceholderColor
        {
            get { return (Color)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value); }
        }
    }

}
