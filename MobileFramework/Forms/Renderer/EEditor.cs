/*
 * Editor subclass that adds one bindable property, DisabledColor, defaulting to light gray; the
 * class itself only stores the value and draws nothing.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.Renderer
{

    public class EEditor : Editor
    {
        public static readonly BindableProperty DisabledColorProperty = BindableProperty.Create("DisabledColor", typeof(Color), typeof(EEditor), Color.LightGray);
        public Color DisabledColor
        {
            get { return (Color)GetValue(DisabledColorProperty); }
            set { SetValue(DisabledColorProperty, value); }
        }
    }

}
