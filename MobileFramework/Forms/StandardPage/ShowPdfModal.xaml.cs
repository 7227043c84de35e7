/*
 * Shows a PDF in a modal page using the platform-dependent web viewer. It exposes Share and Close
 * commands for binding. Share is offered only for file URIs and passes the URI to the platform
 * IShare service on the main thread. Close asks the engine's navigation to close the modal and
 * hands it the optional AfterClose action.
 */
using MobileFramework.Engine;
using MobileFramework.Forms.Renderer;
using MobileFramework.OnPlatform;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileFramework.Forms.StandardPage
{
    public partial class ShowPdfModal : ContentPage
    {
        private AppEngine appEngine;

        public readonly string Uri;
        public readonly UriType UriType;

        /// <summary>
        /// This action is handed to ModalCloseAsync when the page closes, and it stays null unless
        /// a caller assigns it.
        /// </summary>
        public Action AfterClose;

        private bool _isVisibleShare;

        #region Constructor

        public ShowPdfModal(string uri, UriType uriType = UriType.File)
        {
            appEngine = AppEngine.Instance;

            Uri = uri;
            UriType = uriType;

            // Remote URIs hide the share button, so only local files can be passed to the share
            // service.
            IsVisibleShare = UriType == UriType.File;

            // The binding context is set before InitializeComponent so that XAML bindings to
            // IsVisibleShare and the commands resolve against this page.
            BindingContext = this;
            InitializeComponent();

            var mylayout = new StackLayout();

            //platform-dependent PDF viewer
            var pdfcontrol = new ShowPdfWebView
            {
                Uri = Uri
                ,UriType = UriType
                ,HorizontalOptions = LayoutOptions.FillAndExpand
                ,VerticalOptions = LayoutOptions.FillAndExpand
            };
            mylayout.Children.Add(pdfcontrol);
            // This replaces any content built by InitializeComponent with a stack that holds only
            // the viewer.
            Content = mylayout;
        }

        #endregion

        #region Properties

        public bool IsVisibleShare
        {
            get { return _isVisibleShare; }
            set
            {
                _isVisibleShare = value;
                // Raising the change lets bindings to IsVisibleShare update when the value is set
                // after construction.
                OnPropertyChanged("IsVisibleShare");
            }
        }

        #endregion

        #region Command Share

        Command _ShareCommand;
        public Command ShareCommand
        {
            get
            {
                // The command is created on first access and then reused, so every binding gets
                // the same instance.
                return _ShareCommand ??
                    (_ShareCommand = new Command(execute:
                                () =>
                                {
                                    ExecuteShare();
                                }));
            }
        }

        void ExecuteShare()
        {
            // The share dialog is platform UI, so it is queued onto the main thread.
            AppEngine.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<IShare>(DependencyFetchTarget.GlobalInstance).
                    Show("Title", "Message", Uri);
            });
        }

        #endregion

        #region Commands

        Command _commandClose;
        public Command CloseCommand
        {
            get
            {
                return _commandClose ??
                    (_commandClose = new Command(execute:
                                () =>
                                {
                                    ExecuteClose();
                                }));
            }
        }

        void ExecuteClose()
        {
            // AfterClose is forwarded to the navigation layer, which receives null if no caller
            // assigned it.
            appEngine.Navigation.ModalCloseAsync(AfterClose);
        }

        #endregion
    }
}
