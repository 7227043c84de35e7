/*
 * Entry subclass adding a bindable DisabledColor property with a light gray default; it holds the
 * value without using it itself.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.Renderer
{

    public class EEntry : Entry
    {
        public static readonly BindableProperty DisabledColorProperty = BindableProperty.Create("DisabledColor", typeof(Color), typeof(EEntry), Color.LightGray);
        public Color DisabledColor
        {
            get { return (Color)GetValue(DisabledColorProperty); }
            set { SetValue(DisabledColorProperty, value); }
        }
    }

}
