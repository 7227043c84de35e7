/*
 * View model for the complaint page. It exposes bindable customer, subject and text fields, each
 * raising a change notification when set, plus a command that submits them. The command hands
 * _exec to the engine's async action. _exec checks that both fields are filled, then posts them to
 * the server behind a loading dialog. The response handler shows either a success alert whose OK
 * closes the page or the server's error message.
 */
using Acr.UserDialogs;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Engine.Module;
using MobileFramework.Forms;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Http;
using MobileFramework.Http.Output.DTO;
using MobileFramework.Localization;
using Module.Richieste.Data;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static MobileFramework.Config.StaticConfig;

namespace Module.Richieste
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class RichiesteReclamiViewModel : ContentPageViewModelBase<RichiesteReclamiPage>
    {
        private String _customerCode;
        private bool _visibleCustomer;
        private String _messageObject;
        private bool _isRequestObjectEnabled;
        private String _messageText;
        private Command _EseguiCommand;
        
        public RichiesteReclamiViewModel(RichiesteReclamiPage page) : base(page) { }
        
        public String CustomerCode
        {
            get { return _customerCode; }
            set
            {
                this._customerCode = value;
                OnPropertyChanged("CustomerCode");
            }
        }

        public Boolean IsCustomerVisible
        {
            get => _visibleCustomer;
            set
            {
                _visibleCustomer = value;
                OnPropertyChanged("IsCustomerVisible");
            }
        }

        public String RequestObject
        {
            get { return _messageObject; }
            set
            {
                _messageObject = value;
                OnPropertyChanged("RequestObject");
            }
        }

        public Boolean IsRequestObjectEnabled
        {
            get => _isRequestObjectEnabled;
            set
            {
                _isRequestObjectEnabled = value;
                OnPropertyChanged("IsRequestObjectEnabled");
            }
        }

        public String RequestText
        {
            get { return _messageText; }
            set
            {
                _messageText = value;
                OnPropertyChanged("RequestText");
            }
        }

        /// <summary>
        /// Created on first access and cached, so every binding shares one command instance.
        /// </summary>
        public Command EseguiCommand => _EseguiCommand ?? (_EseguiCommand = new Command(() => { _executeEsegui(); }));

        private void _executeEsegui()
        {
            // Runs the submission through AppEngine.BeginAsyncAction instead of calling it inline
            // from the command.
            AppEngine.BeginAsyncAction(_exec);
        }

        private void _exec()
        {
            // Both subject and text are required, and whitespace counts as empty. For example,
            // subject "  " with any text shows the alert and sends nothing.
            if (String.IsNullOrWhiteSpace(RequestObject) || String.IsNullOrWhiteSpace(RequestText))
            {
                UserDialogs.Instance.Alert(new AlertConfig().SetTitle(page.Title).SetMessage(I18n.Translate("MESSAGE_ALERT_MANDATORY"))
                    .SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                return;
            }

            var inData = new InviaReclamoJsonRequest();
            inData.Oggetto = this.RequestObject;
            inData.Testo = this.RequestText;

            // The endpoint URL comes from the server config key "Docs.InviaReclamo".
            // EmptyOutputDTO is used because no response data is read.
            HttpRestRequest<EmptyOutputDTO> request = appEngine.HttpRequest<EmptyOutputDTO>(StaticConfig.ConfigData.Server.BuildUrl("Docs.InviaReclamo"));
            // The loading dialog stays up while the POST runs, and the handler receives the
            // response.
            DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(inData, _inviaReclamoResultHandler));
        }

        private void _inviaReclamoResultHandler(HttpEngineResponse<EmptyOutputDTO> result)
        {
            if (result.IsValid)
            {
                Logger.Instance.Info("Request 'Reclamo' with success!");
                // Only the success path closes the page, via the alert's OK action. On failure the
                // page stays open with the typed text intact.
                UserDialogs.Instance.Alert(new AlertConfig().SetTitle(page.Title).SetMessage(I18n.Translate("TEXT_MESSAGGIO_INVIATO"))
                    .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                    .SetAction(_dismissPage));
            }
            else
            {
                // Shows the message carried by the failed response.
                UserDialogs.Instance.Alert(new AlertConfig().SetTitle(page.Title).SetMessage(result.Message).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
            }
        }

        private void _dismissPage()
        {
            // Leaves the complaint page once the success alert is acknowledged.
            appEngine.Navigation.GoBack(false);
        }
    }
}
