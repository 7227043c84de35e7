/*
 * View model for an order detail page. The constructor keeps the order, wraps each entry of its
 * product-quantity list as an OrderProductListItem in ProductList, and decides whether the invoice
 * download command is visible. That command is built on first access. When run, it either shows an
 * error alert because no invoice is attached, or hands the invoice's code, year and issuer to
 * DocumentFattura to download and open into a per-customer folder.
 */
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using MobileFramework.Engine;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Http;
using MobileFramework.Localization;
using Module.Common.Data.Download;
using Module.Fatture.Data;
using Module.TracciaOrdini.Data;
using Xamarin.Forms;

namespace Module.TracciaOrdini
{
    public class DettaglioOrdineViewModel : ContentPageViewModelBase<DettaglioOrdinePage>
    {
        public OrderListItem Ordine { get; set; }

        public ObservableCollection<OrderProductListItem> ProductList { get; set; }

        public DettaglioOrdineViewModel(DettaglioOrdinePage page, OrderListItem ordine) : base(page)
        {
            ProductList = new ObservableCollection<OrderProductListItem>();

            Ordine = ordine;

            var showPdfFattura = AppEngine.Instance.Navigation.GetModuleConfig(TracciaOrdiniService.NAME).getValueBoolean("ShowPdfFattura", false, true);
            // The command is shown only when both the module's "ShowPdfFattura" flag and the
            // order's IsFatturato are true. For example, a true flag on an uninvoiced order hides
            // it.
            IsVisibleDownLoadFatturaCommand = showPdfFattura && Ordine.IsFatturato;

            // Products are copied once, so later changes to the entity's list do not reach
            // ProductList.
            foreach (var entity in ordine.Entity.ListaProdottiQuantita)
            {
                ProductList.Add(new OrderProductListItem(entity));
            }
        }

        public bool IsVisibleDownLoadFatturaCommand { get; set; }
        Command _downloadFatturaCommand;
        public Command DownLoadFatturaCommand
        {
            get
            {
                // The command is created on the first get and the same instance is returned
                // afterwards.
                return _downloadFatturaCommand ?? (_downloadFatturaCommand = new Command(() =>
                {
                    ExecuteDownLoadFatturaCommand();
                }));
            }
        }

        void ExecuteDownLoadFatturaCommand()
        {
            // Without an invoice the user gets the error alert and no path is built or download
            // started.
            if (Ordine.Entity.Fattura == null)
            {
                UserDialogs.Instance.Alert(new AlertConfig().SetTitle(Title)
                                                            .SetMessage(I18n.Translate("TEXT_ERRORE_DOCUMENTO"))
                                                            .SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                return;
            }

            Fattura attachment = Ordine.Entity.Fattura;
            // Both platform branches give the same path: the download folder plus the customer
            // code.
            var path = AppEngine.PlatformSwitch(
                System.IO.Path.Combine(appEngine.FileHelper.GetDownloadFolder, Ordine.Entity.CodiceCliente),
                System.IO.Path.Combine(appEngine.FileHelper.GetDownloadFolder, Ordine.Entity.CodiceCliente)
            );

            // The callback ignores its argument and shows the error alert whenever it is invoked.
            DocumentFattura.Instance.DownloadAndOpenAsync(attachment.DocumentCode, attachment.DocumentAnno, attachment.DocumentEnteEmittente, path, (result) =>
            {
                UserDialogs.Instance.Alert(new AlertConfig().SetTitle(Title)
                                                            .SetMessage(I18n.Translate("TEXT_ERRORE_DOCUMENTO"))
                                                            .SetOkText(I18n.Translate("BUTTON_CHIUDI")));
            });
        }
    }
}
