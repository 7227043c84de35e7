using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileFramework.Engine.Picture;
using MobileFramework.Engine;
namespace MobileFramework.Forms.StandardPage.MasterDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeftMenuViewCell : ViewCell
    {
        public LeftMenuViewCell()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Each binding change replaces the icon and label in singleLine, so a reused cell shows
        /// only its current item; a context that is not a MenuItem leaves the row empty.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            singleLine.Children.Clear();
            MobileFramework.Engine.MenuItem menuItem = this.BindingContext as MobileFramework.Engine.MenuItem;
            if (menuItem == null)
                return;

            // The icon is painted at 50 by 50 in the menu icon colour and goes before the title.
            View pic = PictureSupport.Instance.Paint(menuItem.Picture,50, 50, Config.StaticDesigner.LeftMenuIconColor);

            singleLine.Children.Add(pic);

            Label titleLabel = new Label()
            {
                TextColor = Config.StaticDesigner.LeftMenuTextColor,
                FontSize = Config.StaticDesigner.LeftMenuTextFontSize,
                Text = menuItem.Title,
                VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start

            };

            singleLine.Children.Add(titleLabel);

        }
    }

}
