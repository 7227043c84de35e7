/*
 * Shows a password-recovery form bound to a view model, and on every appearance clears the message
 * and email and prefills the username from the shared auth service.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileFramework.Forms;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Authentication;

namespace Module.Auth
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class RecoveryPasswordPage : ContentPageEngine
    {
		private AuthService authService;
        
        RecoveryPasswordViewModel vm;

        public RecoveryPasswordPage()
		{
			authService = AppEngine.Instance.AuthService;

			InitializeComponent();
            // OnAppearing writes to vm, so it must be created here.
            this.BindingContext = vm = new RecoveryPasswordViewModel(this);

			StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonExecute);

        }

        protected override void OnAppearing()
        {
            // Resetting each time keeps text from an earlier visit from lingering.
            vm.MessageLabel = "";
			vm.Username = authService.UserName;
            vm.Email = "";

            base.OnAppearing();
        }

    }
}
