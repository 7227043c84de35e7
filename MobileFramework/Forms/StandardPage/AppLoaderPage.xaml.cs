/*
 * Shows a loading page that opens the loading dialog when it appears and then starts the app
 * through the given AppStart on the main thread. When the page disappears, it hides the dialog
 * from a background task.
 */
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileFramework.Forms.StandardPage
{
    public partial class AppLoaderPage : ContentPage
    {
        AppStart appStart;
        public string Message { get; set; }

        /// <summary>
        /// The message is shown under the loader.
        /// </summary>
        public AppLoaderPage(AppStart appStart, string message = null)
        {
            Message = message;
            // The binding context is set before InitializeComponent so that XAML bindings to
            // Message resolve against this page as soon as they are created.
            BindingContext = this;
            InitializeComponent();

            this.appStart = appStart;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            DialogHelper.Instance.LoadingDialogShow(null);

            // The task only queues work back onto the main thread, so Go runs after OnAppearing
            // has returned instead of inside it.
            var task = new Task(() =>
            {
                AppEngine.BeginInvokeOnMainThread(() =>
                {
                    Logger.Instance.Info("Application start in async mode");
                    appStart.Go();
                });
            });
            task.Start();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            var task = new Task(() =>
            {
                DialogHelper.Instance.LoadingDialogHide(false);
            });
            task.Start();
        }
    }
}
