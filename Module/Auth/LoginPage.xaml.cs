/*
 * Login screen that builds a one-entry grid menu once in its constructor and, on each appearance,
 * loads the saved login settings from the authentication service into its view model. The one view
 * model serves as the binding context and as the menu designer's model, so field updates reach the
 * bound controls.
 */
using MobileFramework.Forms;
using MobileFramework.Forms.StandardPage.GridLayoutMenu;
using MobileFramework.Forms.Utility.Designer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileFramework.Config;
using MobileFramework.Engine.Authentication;
using MobileFramework.Engine;
using System.Collections.Generic;
using MobileFramework.Localization;

namespace Module.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPageEngine
    {

        readonly LoginMenuViewModel vm;

        public LoginPage( LoginService service )
        {
            // Must run before the lines below, which use the named controls it creates.
            InitializeComponent();

            BindingContext = vm = new LoginMenuViewModel( this );

            // Apply Default Styles
            StaticDesigner.Support.ButtonDesigner.ApplyDefault( buttonLogin );

            // The designer gets both menu containers and the view model, and BuildGridMenu later
            // fills them from the node list and options.
            GridMenuDesigner<LoginPage> designer = new GridMenuDesigner<LoginPage>( this, menuContainer, miniMenuContainer, vm );

            List<MobileMenuNode> root = new List<MobileMenuNode>();
            root.Add( new MobileMenuNode() { Code = "3", AppModuleName = "app-contatti", Label = I18n.Translate("MENU_CONTATTI"), ResourceName = "Menu.dovesiamo.png" } );

            GridLayoutOptions options = new GridLayoutOptions() {
                GridColumns = 3,

                ContentPagePaddingTop = 10,
                ContentPagePaddingBottom = 10,
                ContentPagePaddingLeft = 10,
                ContentPagePaddingRight = 10,
                ContentPagePaddingApply = false,

                CellRowSpacing = 4,
                CellColumnSpacing = 4,

                LabelVerticalAlignment = LayoutAlignment.Center,

                LabelTextColor = StaticDesigner.MainMenuTextColor,
                LabelFontSize = StaticDesigner.DesignData.App.ConvertedMainMenuTextFontSize,
            };

            designer.BuildGridMenu( root, options );
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not just once, so the fields show the service's current
            // settings each time the page returns.
            vm.Autologin = appEngine.AuthService.AutoLogin;

            // When saving is off, the field is set to an empty string, so it keeps no earlier
            // value.
            vm.Username = appEngine.AuthService.SaveUserName ? appEngine.AuthService.UserName : "";
            vm.Password = appEngine.AuthService.SavePassword ? appEngine.AuthService.Password : "";
        }
        
        
        protected override bool OnBackButtonPressed()
        {
            // The result of the app-wide navigation back action, not the base page behaviour,
            // decides whether the press counts as handled.
            return AppEngine.Instance.Navigation.BackButtonAction();
        }
    }
}
