/*
 * Gathers UI helpers bound to an AppEngine: opening a PDF in the way each platform needs, and
 * showing alert popups. The PDF call runs on the main thread and chooses between the default
 * viewer app on Android and a modal page on iOS. The error popups set up an Acr.UserDialogs alert
 * whose button can run an action, such as going back or ending the app.
 */
using Acr.UserDialogs;
using MobileFramework.Engine.Helper;
using MobileFramework.Forms.StandardPage;
using MobileFramework.OnPlatform;
using System;
using Xamarin.Forms;

namespace MobileFramework.Engine.Helper
{
    public class UIHelper
    {
        private AppEngine appEngine;
        internal UIHelper(AppEngine appEngine)
        {
            this.appEngine = appEngine;
        }

        /// <summary>
        /// The two platform checks are separate ifs, so on neither platform nothing opens and
        /// afterClose never runs.
        /// </summary>
        public void OpenDocumentPdf(String fileName, String title, Action afterClose=null)
        {
            AppEngine.BeginInvokeOnMainThread(new Action(() =>
            {
                if (MobileFramework.Config.StaticInfo.PlatformAndroid)
                {
                    // afterClose runs when the open task completes, whether it succeeded or
                    // failed.
                    appEngine.FileHelper.OpenDocumentWithDefaultApp(fileName).ContinueWith((result) =>
                    {                       
                        if (afterClose != null)
                        {
                            afterClose();
                        }
                    });
                }
                if (MobileFramework.Config.StaticInfo.PlatformIOS)
                {
                    var pdfPage = new ShowPdfModal(fileName, Forms.Renderer.UriType.File);
                    pdfPage.Title = title;
                    // On iOS the modal page is handed the callback instead of it running here.
                    pdfPage.AfterClose = afterClose;
                    appEngine.Navigation.ModalOpen(() => pdfPage);
                }
            }));
        }

        /// <summary>
        /// The action is attached only when given, so a null action leaves the button as a plain
        /// close.
        /// </summary>
        public void PopupMessageError(String title, String message, String button, Action action=null)
        {
            var config = new AlertConfig();
            config.SetTitle(title);
            config.SetMessage(message);
            config.SetOkText(button);
            if(action!=null)
                config.SetAction(action);
            UserDialogs.Instance.Alert(config);
        }
        public void PopupMessageErrorGoBack(String title, String message)
        {
            // The back navigation goes through AppEngine.Instance, not the engine passed to the
            // constructor.
            PopupMessageError(title, message, Localization.I18n.Translate("BUTTON_BACK"), ()=>
            {
                AppEngine.Instance.Navigation.GoBack();
            });
        }

        /// <summary>
        /// Titles the alert with the app name; tapping its button asks the platform helper to end
        /// the application.
        /// </summary>
        internal void ConfigMessageError(String message)
        {
            AlertConfig config = new AlertConfig();
            config.SetTitle(Config.StaticDesigner.AppName);
            config.SetMessage("Configuration error: " + message); ;
            config.SetAction(() =>
            {
                DependencyService.Get<IPlatformHelper>().KillApplication();
            });
            UserDialogs.Instance.Alert(config);
        }
    }
}
