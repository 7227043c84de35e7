/*
 * Serves as a list cell for one locked order detail. When the bound item changes, the unlock
 * button is styled as success or danger according to whether unlocking is allowed, and it is wired
 * to one cached command. Pressing the button re-reads the bound item. If there is no item, or
 * unlocking is disabled, an alert is shown. Otherwise an unlock request is posted behind a loading
 * dialog, and the item is marked unlocked on success.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Acr.UserDialogs;
using MobileFramework;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Http;
using MobileFramework.Http.Output.DTO;
using MobileFramework.Localization;
using Module.SbloccoOrdini.Data;

namespace Module.SbloccoOrdini
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DettaglioSbloccoItemCell : ViewCell
    {
        readonly AppEngine appEngine;
        Command _unlockCommand;

        public DettaglioSbloccoItemCell()
        {
            appEngine = AppEngine.Instance;

            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null binding context passes this cast and is handled below, but a context of
            // another type makes the cast throw.
            var item = (LockedOrderDetailListItem)BindingContext;

            if (item == null)
                return;

            if (item.AbilitazioneSblocco)
                StaticDesigner.Support.ButtonDesigner.ApplySuccess(buttonSblocca);
            else
                StaticDesigner.Support.ButtonDesigner.ApplyDanger(buttonSblocca);
            
            // The command is created once per cell and reads the binding context only when
            // executed, so reassigning it on every rebind makes a recycled cell act on the item it
            // currently shows.
            buttonSblocca.Command = UnlockCommand;
        }

        /// <summary>
        /// The command is built on first access and then reused by every later binding of this
        /// cell.
        /// </summary>
        public Command UnlockCommand => _unlockCommand ?? (_unlockCommand = new Command((parameter) => _executeUnlock(parameter)));

        private void _executeUnlock(object progressivo)
        {
            AppEngine.BeginAsyncAction(() =>
            {
                var detail = (LockedOrderDetailListItem)BindingContext;

                if (detail == null)
                {
                    UserDialogs.Instance.Alert(new AlertConfig().SetTitle(I18n.Translate("TITLE_SBLOCCO_ORDINI")).SetMessage(I18n.Translate("MESSAGE_NESSUN_RECORD_VALIDO")).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                    return;
                }

                if (!detail.AbilitazioneSblocco)
                {
                    // The item's own message is used unless it is null, empty or whitespace, in
                    // which case the generic translated text is shown.
                    UserDialogs.Instance.Alert(new AlertConfig().SetTitle(I18n.Translate("TITLE_SBLOCCO_ORDINI")).SetMessage(string.IsNullOrWhiteSpace(detail.Messaggio) ? I18n.Translate("MESSAGE_NON_ABILITATO") : detail.Messaggio).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                    return;
                }

                var request = new InviaSbloccoOrdineJsonRequest
                {
                    NumeroOrdine = detail.OrdineNumero,
                    Progressivo = detail.ProgressivoBlocco,
                    TipoBlocco = detail.TipoBlocco,
                    Nota = detail.NotaSblocco
                };

                var task = appEngine
                    .HttpRequest<EmptyOutputDTO>(StaticConfig.ConfigData.Server.BuildUrl("Order.InviaSbloccoOrdine"))
                    .DoPostAsync(request, (result) =>
                    {
                        // Only a valid result updates the item; an invalid one leaves it unchanged
                        // and shows the result's message.
                        if (result.IsValid)
                        {
                            Logger.Instance.Info("Order lock removed with success!");
                            detail.Unlocked();
                        }
                        else
                        {
                            UserDialogs.Instance.Alert(new AlertConfig().SetTitle(I18n.Translate("TITLE_SBLOCCO_ORDINI")).SetMessage(result.Message).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                        }
                    });

                // The post's task is not awaited here but handed to the loading-dialog helper.
                DialogHelper.Instance.StartTaskWithLoadingDialog(task);
            });
        }
    }
}
