/*
 * Displays one row of a locked-order list and turns a tap on its button into a detail lookup. The
 * constructor reads the module configuration once. On each rebind the button is restyled from that
 * configuration and given one cached command. The command posts the order number to the server
 * behind a loading dialog and, when exactly one record returns, opens the unlock detail page;
 * other outcomes end in an alert.
 */
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Http;
using MobileFramework.Localization;
using Module.SbloccoOrdini.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileFramework.Config.Module;
using Acr.UserDialogs;
namespace Module.SbloccoOrdini
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ListaSbloccoItemCell : ViewCell
    {
        /// <summary>
        /// Created on the first read of OpenDetailCommand and reused after that.
        /// </summary>
        Command _openDetailCommand;
        private readonly AppEngine appEngine;
        private readonly AppModuleConfig appModuleConfig;

        public ListaSbloccoItemCell()
        {
            this.appEngine = AppEngine.Instance;
            // Read before InitializeComponent and kept for the cell's lifetime;
            // OnBindingContextChanged reads the button style from it on every rebind.
            this.appModuleConfig = this.appEngine.Navigation.GetModuleConfig(SbloccoOrdiniService.NAME);

            this.InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Matching is exact and case-sensitive: "Neutral" gives the neutral look,
            // "Alternative" the danger look, "Positive" the success look, and any other value,
            // null included, the default look.
            var buttonOpenDetailStyle = this.appModuleConfig.GetValueText("Style.ButtonApriDettaglio");

            if (buttonOpenDetailStyle == "Neutral")
                StaticDesigner.Support.ButtonDesigner.ApplyNeutral(this.buttonApridettaglio);
            else if (buttonOpenDetailStyle == "Alternative")
                StaticDesigner.Support.ButtonDesigner.ApplyDanger(this.buttonApridettaglio);
            else if (buttonOpenDetailStyle == "Positive")
                StaticDesigner.Support.ButtonDesigner.ApplySuccess(this.buttonApridettaglio);
            else
                StaticDesigner.Support.ButtonDesigner.ApplyDefault(this.buttonApridettaglio);

            // Runs on every rebind, but OpenDetailCommand returns the cached instance, so the
            // button keeps one command object.
            this.buttonApridettaglio.Command = this.OpenDetailCommand;
        }

        public Command OpenDetailCommand
        {
            get
            {
                return this._openDetailCommand ?? (this._openDetailCommand = new Command((object parameter) =>
                {
                    this._executeOpenDetail(parameter);
                }));
            }
        }

        private void _executeOpenDetail(object parameter)
        {
            AppEngine.BeginAsyncAction(() =>
            {
                // The hard cast throws if the context is another type; only a null context reaches
                // the alert below.
                var detail = (LockedOrderListItem)this.BindingContext;

                if (detail == null)
                {
                    UserDialogs.Instance.Alert(new AlertConfig()
                        .SetTitle(I18n.Translate("TITLE_SBLOCCO_ORDINI"))
                        .SetMessage(I18n.Translate("MESSAGE_NESSUN_RECORD_VALIDO"))
                        .SetOkText(I18n.Translate("BUTTON_CHIUDI")));

                    return;
                }

                // The command parameter is taken as the order number string; a non-null value of
                // another type makes this cast throw.
                var orderNumber = (string)parameter;
                var request = new RecuperaOrdiniBloccatiDettaglioJsonRequest();
                request.NumeroOrdine = orderNumber;

                var httpRequest = this.appEngine.HttpRequest<RecuperaOrdiniBloccatiDettaglioJsonResponse>(
                    StaticConfig.ConfigData.Server.BuildUrl("Order.RecuperaOrdiniDaSbloccareDettaglio"));
                
                // The loading dialog wraps the whole POST, and the callback below handles the
                // response.
                DialogHelper.Instance.StartTaskWithLoadingDialog(
                    httpRequest.DoPostAsync(request, (HttpEngineResponse<RecuperaOrdiniBloccatiDettaglioJsonResponse> result) =>
                    {
                        if (result.IsValid)
                        {
                            Logger.Instance.Info($"'OrdiniDaSbloccareDettaglio', data loaded with success!");

                            // A detail lookup must yield exactly one record: zero or more than one
                            // ends in an alert and no navigation.
                            if (result.ResponseData.Data.Count == 0)
                            {
                                UserDialogs.Instance.Alert(new AlertConfig()
                                    .SetTitle(I18n.Translate("TITLE_SBLOCCO_ORDINI"))
                                    .SetMessage(I18n.Translate("TEXT_NESSUN_RECORD_ESTRATTO"))
                                    .SetOkText(I18n.Translate("BUTTON_CHIUDI")));

                                return;
                            }

                            if (result.ResponseData.Data.Count > 1)
                            {
                                UserDialogs.Instance.Alert(new AlertConfig()
                                    .SetTitle(I18n.Translate("TITLE_SBLOCCO_ORDINI"))
                                    .SetMessage(I18n.Translate("TEXT_TROPPI_RECORD_ESTRATTI"))
                                    .SetOkText(I18n.Translate("BUTTON_CHIUDI")));

                                return;
                            }

                            // The page factory receives the list item captured before the request
                            // and the single returned record.
                            AppEngine.BeginInvokeOnMainThread(() =>
                            {
                                this.appEngine.Navigation.GoTo(() => {
                                    return new DettaglioSbloccoPage(detail, result.ResponseData.Data[0]);                                    
                                });
                            });
                        }
                        else
                        {
                            // An invalid response shows the server's own message instead of a
                            // translated text.
                            UserDialogs.Instance.Alert(new AlertConfig()
                                .SetTitle(I18n.Translate("TITLE_SBLOCCO_ORDINI"))
                                .SetMessage(result.Message)
                                .SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                        }
                    }));
            });
        }
    }
}
