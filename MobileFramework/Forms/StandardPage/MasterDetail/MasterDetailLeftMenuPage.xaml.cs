/*
 * Side menu page for the master-detail layout. It binds to itself, shows the current user from the
 * auth service, and lists the hamburger menu items. Selecting an item navigates to that item's
 * module.
 */
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Authentication;
using MobileFramework.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileFramework.Forms.StandardPage.MasterDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailLeftMenuPage : ContentPageEngine
    {
        string _fullName;
        public UserInfoStandard Utente { get; set; }

        public MasterDetailLeftMenuPage()
        {
            // Utente raises no change notification, so it is set before BindingContext; a later
            // assignment would not reach the view.
            Utente = appEngine.AuthService.UserInfo;
            InitializeComponent();

            this.BindingContext = this;
            menuList.ItemsSource = appEngine.HamburgerMenu.Items;
            menuList.ItemSelected += OnItemSelected;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public string FullName
        {
            get => _fullName;
            set
            {
                _fullName = value;
                OnPropertyChanged(nameof(FullName));
            }
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MobileFramework.Engine.MenuItem;
            if (item != null)
            {
                appEngine.Navigation.GoTo(item.AppModule,true);
                // Clearing the selection lets the same item be tapped again. This raises
                // ItemSelected with a null item, which the null check above ignores.
                menuList.SelectedItem = null;
            }
        }
    }
}
