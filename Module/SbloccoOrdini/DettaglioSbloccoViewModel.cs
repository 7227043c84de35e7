/*
 * Builds the detail screen for one locked order and runs two actions for its customer.
 * RisultatoRicerca fills DetailList with a client-data row followed by one row per recognised lock
 * entry. The account-situation command posts a request keyed by CodiceCliente. On a valid response
 * it opens a modal tied to the item given to RisultatoRicerca. The other command downloads and
 * opens the account statement into a per-customer folder.
 */
using System;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Http;
using MobileFramework.Localization;
using Module.SbloccoOrdini.Data;
using Module.SbloccoOrdini.Download;
using Module.SituazioneContabile;
using Xamarin.Forms;

namespace Module.SbloccoOrdini
{
    public class DettaglioSbloccoViewModel : ContentPageViewModelBase<DettaglioSbloccoPage>
    {
        /// <summary>
        /// Item passed to RisultatoRicerca; it becomes the ParentItem of the account-situation
        /// modal, so it is null until that method has run.
        /// </summary>
        private LockedOrderListItem lockedOrderItem;

        /// <summary>
        /// RisultatoRicerca clears and refills this collection in place rather than replacing it,
        /// so existing bindings see the changes.
        /// </summary>
        public ObservableCollection<LockedOrderDetailListItem> DetailList { get; set; }
        private OrdineBloccato ordineBloccato;

        public DettaglioSbloccoViewModel(DettaglioSbloccoPage page)
         : base(page)
        {
            DetailList = new ObservableCollection<LockedOrderDetailListItem>();
        }

        /// <summary>
        /// Rebuilds DetailList for a chosen order: a client-data row first, then one row per
        /// ListaBlocchi entry in list order, all sharing the same item and order; a null
        /// ListaBlocchi throws in the foreach.
        /// </summary>
        public void RisultatoRicerca(LockedOrderListItem item, OrdineBloccato ordine)
        {
            this.lockedOrderItem = item;
            this.ordineBloccato = ordine;

            DetailList.Clear();
            // The header row gets an empty OrdineBlocco because it describes the customer, not a
            // lock.
            DetailList.Add(new LockedOrderDetailListItem(item, ordineBloccato, new OrdineBlocco(), DetailType.DatiCliente));

            foreach (var detail in ordineBloccato.ListaBlocchi)
            {
                // Codes 001 to 004 map to the four lock row types and their translated titles; a
                // list with codes 001 and 004 yields three rows: client data, FidoInsufficiente,
                // PrezzoMinimo.
                switch (detail.TipoBlocco)
                {
                    case "001":
                        DetailList.Add(new LockedOrderDetailListItem(item, ordineBloccato, detail, DetailType.FidoInsufficiente)
                        {
                            Descrizione = I18n.Translate("LABEL_TITLE_FIDO_INSUFFICIENTE"),
                        });
                        break;
                    case "002":
                        DetailList.Add(new LockedOrderDetailListItem(item, ordineBloccato, detail, DetailType.PresenzaInsoluti)
                        {
                            Descrizione = I18n.Translate("LABEL_TITLE_PRESENZA_INSOLUTI"),
                        });
                        break;
                    case "003":
                        DetailList.Add(new LockedOrderDetailListItem(item, ordineBloccato, detail, DetailType.PresenzaScaduti)
                        {
                            Descrizione = I18n.Translate("LABEL_TITLE_PRESENZA_SCADUTI"),
                        });
                        break;
                    case "004":
                        DetailList.Add(new LockedOrderDetailListItem(item, ordineBloccato, detail, DetailType.PrezzoMinimo)
                        {
                            Descrizione = I18n.Translate("LABEL_TITLE_PREZZO_MINIMO"),
                        });
                        break;
                    // Unknown codes are logged and skipped, so they produce no row and do not stop
                    // the loop.
                    default:
                        Logger.Instance.Error($"Class OrdineBloccato.OrdineBlocco not valid code for 'TipoBlocco': '{detail.TipoBlocco}'", false);
                        break;
                }
            }
        }

        #region ViewModel Property

        private string _numeroOrdine;
        public string OrdineNumero
        {
            get => _numeroOrdine;
            set
            {
                _numeroOrdine = value;
                OnPropertyChanged(nameof(OrdineNumero));
            }
        }

        private DateTime _dataOrdine;
        public DateTime OrdineData
        {
            get => _dataOrdine;
            set
            {
                _dataOrdine = value;
                OnPropertyChanged(nameof(OrdineData));
            }
        }

        /// <summary>
        /// Both commands read this as the customer key, so it needs a value before either runs.
        /// </summary>
        private string _codiceCliente;
        public string CodiceCliente
        {
            get => _codiceCliente;
            set
            {
                _codiceCliente = value;
                OnPropertyChanged(nameof(CodiceCliente));
            }
        }

        #endregion

        #region Command

        private Command _situazioneContabileCommand;
        /// <summary>
        /// Created on first access and then reused; the command parameter is handed to the handler.
        /// </summary>
        public Command SituazioneContabileCommand => _situazioneContabileCommand ?? (_situazioneContabileCommand = new Command((parameter) => _xecuteOpenSituazioneContabile(parameter)));
        private void _xecuteOpenSituazioneContabile(object progressivo)
        {
            // The request is built and posted inside an async action behind a loading dialog; the
            // response is handed to OpenSituazioneContabil.
            AppEngine.BeginAsyncAction(() =>
            {
                var request = new SituazioneContabileJsonRequest();
                request.CodiceCliente = this.CodiceCliente;

                var restRequest = appEngine.HttpRequest<SituazioneContabileJsonResponse>(
                    StaticConfig.ConfigData.Server.BuildUrl("Order.RecuperaSitContCliente", null));

                DialogHelper.Instance.StartTaskWithLoadingDialog(
                     restRequest.DoPostAsync(
                         request
                         , result =>
                         {
                             OpenSituazioneContabil(result);
                         })
                     );
            });
        }

        private Command _downloadEstrattoContoCommand;
        public Command DownLoadEstrattoContoCommand => _downloadEstrattoContoCommand ?? (_downloadEstrattoContoCommand = new Command(() => ExecuteDownLoadEstrattoContoCommand()));
        private void ExecuteDownLoadEstrattoContoCommand()
        {
            // Both branches give the same path, the download folder plus the customer code:
            // customer C01 gives <download>/C01.
            var folderApertura = AppEngine.PlatformSwitch(
                System.IO.Path.Combine(appEngine.FileHelper.GetDownloadFolder, CodiceCliente),
                System.IO.Path.Combine(appEngine.FileHelper.GetDownloadFolder, CodiceCliente)
            );
            // The callback passed here only shows the document error alert, titled with the view
            // model's Title.
            DocumentEstrattoConto.Instance.DownloadAndOpenAsync(CodiceCliente, folderApertura, result =>
            {
                UserDialogs.Instance.Alert(
                    new AlertConfig().SetTitle(Title)
                                     .SetMessage(I18n.Translate("TEXT_ERRORE_DOCUMENTO"))
                                     .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                );
            });
        }

        #endregion

        /// <summary>
        /// A valid response is wrapped with lockedOrderItem as parent and shown modally; otherwise
        /// the server message is shown in an alert titled with the page title.
        /// </summary>
        private void OpenSituazioneContabil(HttpEngineResponse<SituazioneContabileJsonResponse> result)
        {
            if (result.IsValid)
            {
                Logger.Instance.Info("'SituazioneContabile', data loaded with success!");

                var situazioneContabile =
                    new SituazioneContabileItem()
                    {
                        Entity = result.ResponseData,
                        ParentItem = lockedOrderItem,
                    };

                // Navigation is posted to the main thread because this runs from the HTTP
                // callback; the modal is created by the factory when it opens.
                AppEngine.BeginInvokeOnMainThread(
                    () => { appEngine.Navigation.ModalOpen(() => { return new SituazioneContabileModal(situazioneContabile); }, true); }

                );
            }
            else
            {
                UserDialogs.Instance.Alert(
                    new AlertConfig().SetTitle(page.Title)
                                     .SetMessage(result.Message)
                                     .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                );
            }
        }
    }
}
