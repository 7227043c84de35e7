/*
 * Builds a password-change page whose view model, given the page itself, serves as the binding
 * context; each time the page appears, its message and three password fields are reset to empty so
 * entries from an earlier visit are not shown again.
 */
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Authentication;
using MobileFramework.Forms;
using Module.Core.Password;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Module.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPageEngine
    {
        private readonly AuthService authService;
        private readonly ChangePasswordViewModel vm;
        public ChangePasswordPage()
        {
            authService = AppEngine.Instance.AuthService;   

            InitializeComponent();

            BindingContext = vm = new ChangePasswordViewModel(this);

            // buttonExecute exists only after InitializeComponent has run, so styling it must come
            // after that call.
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonExecute);
        }

        protected override void OnAppearing()
        {
            vm.MessageLabel = "";
            vm.OldPassword  = "";
            vm.NewPassword = "";
            vm.NewPassword2 = "";

            base.OnAppearing();
        }
    }
}
