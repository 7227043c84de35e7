/*
 * Subclass of Button that adds a bindable Designer property holding a DesignDataButton, null by
 * default and bound two-way.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.Renderer
{
    public class EButton : Button
    {
        /// <summary>
        /// The registered name "Designer" matches the CLR wrapper below, so XAML and bindings
        /// resolve to this property.
        /// </summary>
        public static readonly BindableProperty DesignerProperty = BindableProperty.Create("Designer", typeof(MobileFramework.Config.Design.DesignDataButton), typeof(EButton), null, defaultBindingMode: BindingMode.TwoWay);
        public Config.Design.DesignDataButton Designer
        {
            get { return (Config.Design.DesignDataButton)GetValue(DesignerProperty); }
            set { SetValue(DesignerProperty, value); }
        }
    }
}
