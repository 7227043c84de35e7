/*
 * Runs a pre-order form that checks a customer code and reloads delivery products. The constructor
 * sets the view model as binding context, clears every picker selection and wires focus and date
 * events on the code entry and delivery date picker. Focus handlers record the value in place, so
 * leaving the code field or picking a date acts only on a change. OnOpenAsync shows the customer
 * field only in admin or office mode, prefills the code from the signed-in user and verifies it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileFramework.Forms;
using MobileFramework.Config;
using MobileFramework.Localization;
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using Acr.UserDialogs;
using Module.Common.Data.Anagrafiche;
using MobileFramework.Forms.Renderer;
using MobileFramework.Forms.Behavior;

namespace Module.PreOrdine
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreOrdinePage : ContentPageEngine, IServiceRootPage
    {
        private readonly AppEngine appEngine;
        private PreOrdineService Service;
        PreOrdineViewModel vm;

        /// <summary>
        /// Values captured when their control gains focus; the unfocus and date handlers compare
        /// against them to skip work when nothing changed.
        /// </summary>
        string _oldCustomerCode;
        DateTime _oldDataConsegna;

        public PreOrdinePage(PreOrdineService service)
        {
            Service = service;
            appEngine = AppEngine.Instance;

            // The view model is bound before InitializeComponent, while the picker links below
            // need the named controls that InitializeComponent creates.
            BindingContext = vm = new PreOrdineViewModel(this);

            InitializeComponent();

            StaticDesigner.Support.ButtonDesigner.ApplyDefault(buttonExecute);

            // An index of -1 leaves a Xamarin.Forms picker with no item selected.
            vm.DepositoSelectedIndex = -1;

            vm.FasciaOrariaSelectedIndex = -1;
            vm.FasciaOrariaPickerSupport.LinkePickerWithName = pickerFasciaOraria;

            vm.ProdottoDisponibileSelectedIndex = -1;
            vm.ProdottiDisponibiliPickerSupport.LinkePickerWithName = pickerProdottoDisponibile;

            vm.DataConsegna = DateTime.Today;

            entryCustomerCode.Focused += entryCustomerCode_Focused;
            entryCustomerCode.Unfocused += entryCustomerCode_Unfocused;

            entryDataConsegna.Focused += entryDataConsegna_Focused;
            entryDataConsegna.DateSelected += entryDataConsegna_DateSelected;
        }

        void entryCustomerCode_Focused(object sender, FocusEventArgs e)
        {
            if (e.IsFocused)
            {
                _oldCustomerCode = entryCustomerCode.Text;
            }
        }

        void entryCustomerCode_Unfocused(object sender, FocusEventArgs e)
        {
            if (!e.IsFocused)
            {
                var entry = sender as Entry;

                var currentCustomerCode = entry.Text;

                // An empty code clears the customer without any lookup, and returning here keeps
                // the invalid-code alert from showing.
                if (String.IsNullOrEmpty(currentCustomerCode))
                {
                    vm.CustomerObject = null;
                    vm.CustomerReloaderAction(true);
                    return;
                }

                // Focusing with "C01" and leaving with "C01" skips the check; leaving with "C02"
                // checks it, unless the customer search modal is open.
                if (currentCustomerCode != _oldCustomerCode && !vm.CustomerSearchModalOpened)
                    AppEngine.BeginInvokeOnMainThread(() =>
                    { 
                        VerifyCustomerCode(() =>
                        {
                                UserDialogs.Instance.Alert(new AlertConfig()
                                    .SetTitle(I18n.Translate("TITLE_ALERT_PREORDINE"))
                                    .SetMessage(I18n.Translate("TEXT_CODICE_CLIENTE_NON_VALIDO"))
                                    .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                                    .SetAction(() =>
                                    {
                                        // Clearing the code when the alert closes makes the next
                                        // non-empty entry differ from an empty stored value.
                                        vm.CustomerCode = "";
                                    })
                                );
                        });
                    });
            }
        }

        /// <summary>
        /// Checks vm.CustomerCode: a valid code loads the customer, destinations, time slots and
        /// products; an invalid one clears them, then runs invalid.
        /// </summary>
        void VerifyCustomerCode(Action invalid = null)
        {
            // The success callback stores the found customer and reloads with false; the failure
            // callback reloads with true.
            ClientiAltContainer.Instance.VerifyCustomerCode(vm.CustomerCode,
                result =>
                {
                    vm.CustomerObject = result;
                    vm.CustomerReloaderAction(false);
                },
                number =>
                {
                    // The reload is queued on the main thread, while invalid runs directly within
                    // this callback.
                    AppEngine.BeginInvokeOnMainThread(() => vm.CustomerReloaderAction(true));
                    invalid?.Invoke();
                }, true);
        }

        void entryDataConsegna_Focused(object sender, FocusEventArgs e)
        {
            if (e.IsFocused)
            {
                _oldDataConsegna = entryDataConsegna.Date;
            }
        }

        void entryDataConsegna_DateSelected(object sender, DateChangedEventArgs e)
        {
            // If the picker never gained focus, the stored date is still DateTime.MinValue, so any
            // selected date triggers the reload.
            if (entryDataConsegna.Date != _oldDataConsegna)
            {
                AppEngine.BeginInvokeOnMainThread(() =>
                {
                    vm.ReloadProdottiDisponibili();
                });
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void OnOpenAsync(AppModuleOptions options, IAppModule service)
        {
            // Visibility and editability follow the same rule, so the field is never shown yet
            // locked.
            vm.IsCustomerVisible = Service.AdminMode || Service.OfficeMode;
            vm.IsCustomerEnabled = Service.AdminMode || Service.OfficeMode;
            // The code falls back to an empty string when the user info holds none, which skips
            // verification below.
            vm.CustomerCode = appEngine.AuthService.UserInfo.Get(CustomUserInfo.CustomerCode.ToString(), "");

            vm.QuantitaRichiesta = "";

            vm.IsPrezzoVisible = true;
            vm.Prezzo = "";

            // A code known at opening (a customer user's own) loads the customer, destinations,
            // time slots and products as a code entered in the field does.
            if (!String.IsNullOrEmpty(vm.CustomerCode))
                AppEngine.BeginInvokeOnMainThread(() => VerifyCustomerCode());
        }
    }
}
