/*
 * Backs the login grid menu page by holding the username, password and autologin values, and each
 * setter raises a property-change notification so bound controls update. The login command hands
 * this view model to the engine's auth service as the credential source. The info command
 * navigates to "sys-info". Grid cell taps go to the cell's module, or show an alert when the cell
 * has none.
 */
using MobileFramework.Engine;
using MobileFramework.Engine.Authentication;
using MobileFramework.Forms.ViewModel;
using Xamarin.Forms;
using MobileFramework.Forms.Utility.Designer;
using Acr.UserDialogs;

namespace Module.Auth
{
    public class LoginMenuViewModel : GridMenuViewModelBase<LoginPage>, IWithCredentialViewModel
    {
        private string _username;
        private string _password;
        private bool _autologin;
        public LoginMenuViewModel(LoginPage page)
            : base(page)
        {
        }

        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
                OnPropertyChanged(nameof(Username));
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        Command _InfoCommad;
        /// <summary>
        /// The command is created on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public Command InfoCommad => _InfoCommad ?? (_InfoCommad = new Command(() => ExecuteInfoCommad()));
        void ExecuteInfoCommad()
        {
            AppEngine.Instance.Navigation.GoTo("sys-info");
        }


        public bool Autologin
        {
            get
            {
                return _autologin;
            }
            set
            {
                _autologin = value;
                OnPropertyChanged(nameof(Autologin));
            }
        }

        Command _LoginCommand;
        public Command LoginCommand => _LoginCommand ?? (_LoginCommand = new Command(() => ExecuteLoginCommand()));
        void ExecuteLoginCommand()
        {
            // Passes this instance as the IWithCredentialViewModel, so the auth service reads the
            // Username, Password and Autologin values from it.
            this.appEngine.AuthService.ExecuteLogin(this, true);
        }

        public override void GridCellTapEvent(GridCellInfo cellInfo)
        {
            // A cell with no module is not navigated; instead a developer alert shows its row and
            // column, for example "row=1, col=2".
            if (cellInfo.AppModule != null)
            {
                this.appEngine.Navigation.GoTo(cellInfo.AppModule);
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert(
                    new Acr.UserDialogs.AlertConfig()
                        .SetTitle("Developer alert")
                        .SetMessage($"Tap gesture recognised: row={cellInfo.Row}, col={cellInfo.Column}"));
            }
        }


    }
}
