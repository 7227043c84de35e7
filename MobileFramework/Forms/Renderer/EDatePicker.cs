/*
 * Subclass of DatePicker that adds a bindable DisabledColor, light gray by default and bound
 * two-way; the code here only stores the value.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.Renderer
{
    public class EDatePicker : DatePicker
    {
        public static readonly BindableProperty DisabledColorProperty = BindableProperty.Create("DisabledColor", typeof(Color), typeof(EDatePicker), Color.LightGray, defaultBindingMode: BindingMode.TwoWay);
        public Color DisabledColor
        {
            get { return (Color)GetValue(DisabledColorProperty); }
            set { SetValue(DisabledColorProperty, value); }
        }
    }
}
