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
        /// Each binding change adds another icon and label to singleLine without removing the
        /// earlier ones, so a reused cell builds up children. The context must be a MenuItem,
        /// because the cast throws otherwise.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            MobileFramework.Engine.MenuItem X = (MobileFramework.Engine.MenuItem)this.BindingContext;

            // The icon is painted at 50 by 50 in the menu icon colour and goes before the title.
            View pic = PictureSupport.Instance.Paint(X.Picture,50, 50, Config.StaticDesigner.LeftMenuIconColor);

            singleLine.Children.Add(pic);

            Label t = new Label()
            {
                TextColor = Config.StaticDesigner.LeftMenuTextColor,
                FontSize = Config.StaticDesigner.LeftMenuTextFontSize,
                Text = X.Title,
                VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start

            };

            singleLine.Children.Add(t);

        }
    }

}
