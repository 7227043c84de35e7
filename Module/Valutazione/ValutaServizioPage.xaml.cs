/*
 * Search form for orders to rate; its defaults are set right after the view is built.
 */
using Module.Common.Data.Anagrafiche;
using MobileFramework.Config;
using MobileFramework.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Module.Valutazione
{
    public partial class ValutaServizioPage : ContentPageEngine
    {
        readonly ValutaServizioViewModel vm;

        public ValutaServizioPage()
        {
            this.BindingContext = vm = new ValutaServizioViewModel(this);

            InitializeComponent();

            StaticDesigner.Support.ButtonDesigner.ApplyDefault(this.buttonCerca);

            // The default window runs from four days ago to three days ahead: if today is day 10,
            // it covers days 6 to 13. The customer code comes from the signed-in user's info.
            vm.SearchDateTo = System.DateTime.Today.AddDays(3);
            vm.SearchDateFrom = System.DateTime.Today.AddDays(-4);
            vm.CustomerCode = appEngine.AuthService.UserInfo.Get(CustomUserInfo.CustomerCode.ToString());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears any error left by an earlier search when the page shows again.
            vm.MessageLabel = "";
        }
    }
}
