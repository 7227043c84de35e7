/*
 * Code-behind for the registration screen, bound to a RegistrationViewModel it builds with itself
 * as the page. Every time the page appears, all inputs are cleared, the primary step is shown, and
 * the three privacy switches are turned back on. Tapped document links pass their number through
 * ApriDocumento to the view model's download.
 */
using System;
using MobileFramework.Forms;
using MobileFramework.Forms.Behavior;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Module.UserInfo
{
    public partial class RegistrationPage : ContentPageEngine
	{
		private readonly RegistrationViewModel vm;

		public RegistrationPage()
		{
            this.InitializeComponent();
            
            vm = new RegistrationViewModel(this);

            BindingContext = vm;

            MobileFramework.Config.StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonPrimaryRegister);
            MobileFramework.Config.StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonSecondaryRegister);
        }

        protected override void OnAppearing()
        {
            //reset registrazione
            vm.CustomerCode = "";
            vm.IsRegistrazionePrimaria = true;
            vm.Email = "";
            vm.EmailConferma = "";
            vm.Importo = "";
            vm.IsRegistrazioneSecondaria = false;
            vm.MessageLabel = "";
            vm.IsPrivacy1 = true;
            vm.IsPrivacy2 = true;
            vm.IsPrivacy3 = true;
            base.OnAppearing();
        }

        public void ApriDocumento(object sender, System.EventArgs parameters)
        {

            TappedEventArgs tap = (TappedEventArgs)parameters;

            // A null tap parameter converts to 0 and so falls into the non-3 branch of
            // DownloadDocumento; a non-numeric string throws here.
            short numeroDocumento = Convert.ToInt16(tap.Parameter);
            vm.DownloadDocumento(numeroDocumento);

        }
    }
}
