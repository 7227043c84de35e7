/*
 * TimePicker subclass that registers a bindable DisabledColor, light gray by default, and adds no
 * behavior of its own.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.Renderer
{

    public class ETimePicker : TimePicker
    {
        public static readonly BindableProperty DisabledColorProperty = BindableProperty.Create("DisabledColor", typeof(Color), typeof(ETimePicker), Color.LightGray);
        public Color DisabledColor
        {
            get { return (Color)GetValue(DisabledColorProperty); }
            set { SetValue(DisabledColorProperty, value); }
        }
    }

}
