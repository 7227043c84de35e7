/*
 * Loads the document list from the server, turns it into numbered rows for the page and starts
 * downloads for a chosen row. CaricaDocumentiAsync shows a loading dialog and runs CaricaDocumenti
 * on a background task, which posts the request. The reply callback hides the dialog and then
 * either fills RisultatoRicerca, which rebuilds SearchList, or shows an alert whose OK navigates
 * back. DownloadDocumento finds the Entity in SearchList by the Id assigned during that rebuild,
 * so SearchList must be filled before a download is requested.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Utility;
using MobileFramework.Http;
using MobileFramework.Http.Input.DTO;
using MobileFramework.Forms;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Localization;
using MobileFramework.Utility;
using Module.Common.Data.Download;
using Module.Documenti.Data;

namespace Module.Documenti {
    public class DocumentiUtiliViewModel : ContentPageViewModelBase<DocumentiUtiliPage> {
        /// <summary>
        /// Holds the last list received; it is set only through RisultatoRicerca, so SearchList
        /// stays in step with it.
        /// </summary>
        List<Documento> _risultatoRicerca;

        public DocumentiUtiliViewModel(DocumentiUtiliPage page) : base(page) {
            SearchList = new ObservableCollection<DocumentListItem>();
        }

        public ObservableCollection<DocumentListItem> SearchList { get; set; }
        public List<Documento> RisultatoRicerca {
            get { return _risultatoRicerca; }
            internal set {
                _risultatoRicerca = value;
                // The rebuild numbers rows from 0 in list order, so each row's Id equals its
                // SearchList index; for three documents the Ids are 0, 1 and 2. A null list throws
                // in the foreach.
                SearchList.Clear();
                int i = 0;
                foreach (var item in _risultatoRicerca) {
                    SearchList.Add(new DocumentListItem(item, i++));
                }
            }
        }
        
        public Task CaricaDocumentiAsync() {
            DialogHelper.Instance.LoadingDialogShow();
            // The task starts at once on the current task scheduler and completes when
            // CaricaDocumenti returns; the reply itself is handled in the callback given to
            // DoPostAsync.
            Task task = new Task(CaricaDocumenti);
            task.Start();
            return task;
        }

        public void DownloadDocumento(int id) {
            // Throws when id is outside SearchList, for example after a rebuild that produced
            // fewer rows.
            Documento doc = SearchList[id].Entity;
            // Only the document Code is passed on; the callback shows an alert with the translated
            // download title and error text.
            DocumentGeneric.Instance.DownloadAndOpenAsync(doc.Code, result => {
                UserDialogs.Instance.Alert(new AlertConfig()
                    .SetTitle(I18n.Translate("ALERT_DOWNLOAD_DOCUMENTO"))
                    .SetMessage(I18n.Translate("TEXT_ERRORE_DOCUMENTO"))
                    .SetOkText(I18n.Translate("BUTTON_CHIUDI")));
            });
        }

        private void CaricaDocumenti() {
            GetListaDocumentiJsonRequest requestData = new GetListaDocumentiJsonRequest();
            requestData.Skip = 0;
            requestData.Take = 99999;
            appEngine.HttpRequest<GetListaDocumentiJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Docs.GetListaDocumenti"))
                .DoPostAsync(requestData, result => {
                     // The dialog is hidden before any branch, so the loading dialog closes on
                     // both a valid and an invalid reply.
                     DialogHelper.Instance.LoadingDialogHide();
                     if (result.IsValid) {
                         Logger.Instance.Info("'Documenti', data loaded with success!");

                         if (result.ResponseData.Data.Count == 0) {
                             DialogHelper.Instance.LoadingDialogHide();
                             UserDialogs.Instance.Alert(new AlertConfig().SetTitle(page.Title)
                                 .SetMessage(I18n.Translate("TEXT_NESSUN_RECORD_ESTRATTO"))
                                 .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                                 .SetAction(() => {
                                        appEngine.Navigation.GoBack();
                                     }));
                             // Returning here leaves RisultatoRicerca and SearchList as they were;
                             // the user is sent back once OK is pressed.
                             return;
                         }

                         this.RisultatoRicerca = result.ResponseData.Data;
                     } else {
                         // On an invalid reply the server-supplied message is shown, and closing
                         // the alert also navigates back.
                         UserDialogs.Instance.Alert(new AlertConfig().SetTitle(page.Title)
                             .SetMessage(result.Message)
                             .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                             .SetAction(() => {
                                    appEngine.Navigation.GoBack();
                                }));
                     }
                 });
        }

        private void ProcessoRisultati(HttpEngineResponse<GetListaDocumentiJsonResponse> result) {
            DialogHelper.Instance.LoadingDialogHide();
            if (result.IsValid) {
                Logger.Instance.Info("'Documenti', data loaded with success!");

                if (result.ResponseData.Data.Count == 0) {
                    DialogHelper.Instance.LoadingDialogHide();
                    UserDialogs.Instance.Alert(new AlertConfig().SetTitle(page.Title)
                        .SetMessage(I18n.Translate("TEXT_NESSUN_RECORD_ESTRATTO"))
                        .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                        .SetAction(goBack));
                    return;
                }

                this.RisultatoRicerca = result.ResponseData.Data;
            } else {
                UserDialogs.Instance.Alert(new AlertConfig().SetTitle(page.Title)
                    .SetMessage(result.Message)
                    .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                    .SetAction(errore));
            }
        }

        private void goBack() { appEngine.Navigation.GoBack(); }
        private void errore() { appEngine.Navigation.GoBack(); }
    }
}
