// Stands in for the FormsPlugin.Iconize package: pages and views that show a named font icon
// ("md-info", "fa-bug") in a colour. The device stand-in shows the icon by its name.
using Xamarin.Forms;

namespace FormsPlugin.Iconize
{
    public class IconNavigationPage : NavigationPage
    {
        public IconNavigationPage(Page root) : base(root)
        {
        }
    }

    public class IconTabbedPage : TabbedPage
    {
    }

    public class IconImage : Image
    {
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(IconImage));
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(IconImage), Color.Default);

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public Color IconColor
        {
            get { return (Color)GetValue(IconColorProperty); }
            set { SetValue(IconColorProperty, value); }
        }
    }

    /// <summary>
    /// The icon name is ToolbarItem's own Icon: XAML's Icon="md-info" makes a FileImageSource whose
    /// File is the name. A second Icon here would make XAML's lookup of Icon ambiguous.
    /// </summary>
    public class IconToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(IconToolbarItem), Color.Default);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(IconToolbarItem), true);

        public Color IconColor
        {
            get { return (Color)GetValue(IconColorProperty); }
            set { SetValue(IconColorProperty, value); }
        }

        /// <summary>A hidden item is left out of the toolbar.</summary>
        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }
    }
}
