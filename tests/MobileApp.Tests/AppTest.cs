using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DeviceStandIn;
using Microsoft.AspNetCore.Builder;
using ServerStandIn;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobileApp.Tests
{
    /// <summary>
    /// Each test: a fresh server on 127.0.0.1:5080 (state from data.json) and the app started on a new device.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        /// <summary>
        /// Upper limit for every WaitFor poll; when it runs out, the assertion fails with "timed
        /// out waiting for" followed by the description.
        /// </summary>
        protected static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        protected readonly WebApplication Server;
        /// <summary>
        /// A new GUID for each test instance, so device data written by one test is never seen by
        /// the next.
        /// </summary>
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "mobileapp-tests", Guid.NewGuid().ToString("N"));

        protected AppTest()
        {
            Server = ServerHost.Start();
            DeviceHost.Output = TextWriter.Null;
            DeviceHost.Start(DataFolder);
        }

        public void Dispose()
        {
            // Gives the device 100 ms through DeviceHost.Pump before the server goes away; the
            // blocking Wait calls are needed because Dispose is synchronous.
            DeviceHost.Pump(TimeSpan.FromMilliseconds(100));
            Server.StopAsync().Wait();
            Server.DisposeAsync().AsTask().Wait();
        }

        protected static Page Page => DeviceHost.CurrentPage;

        protected static object Model => Page.BindingContext;

        protected static T WaitFor<T>(Func<T> value, string what)
        {
            T result = default;
            // The condition stores each polled value in result, so the last value is the one
            // returned. The wait ends at the first value that differs from default: for a
            // reference type that is the first non-null value, for bool the first true. An int
            // result that is really 0 can therefore never be waited for.
            Assert.True(DeviceHost.RunUntil(() => !Equals(result = value(), default(T)), Timeout), "timed out waiting for " + what);
            return result;
        }

        /// <summary>
        /// Page as T stays null until the current page is a T, which keeps WaitFor polling.
        /// </summary>
        protected static T WaitPage<T>() where T : Page => WaitFor(() => Page as T, typeof(T).Name);

        /// <summary>Waits for the next open dialog (other than a progress) and returns it.</summary>
        protected static DialogRecord WaitDialog() =>
            WaitFor(() => UserDialogs.OpenDialogs.LastOrDefault(d => d.Kind != "Progress"), "a dialog");

        /// <summary>Waits for a dialog, checks its message and taps its first button.</summary>
        protected static void Answer(string message, string button = null)
        {
            // The message only has to be contained in the dialog text; a null button taps the
            // dialog's first button.
            var dialog = WaitDialog();
            Assert.Contains(message, dialog.Message);
            dialog.Tap(button ?? dialog.Buttons[0]);
        }

        /// <summary>
        /// Looks up the property on the runtime type of the binding context; if the name does not
        /// exist, GetProperty returns null and the call throws NullReferenceException.
        /// </summary>
        protected static void Set(string property, object value) => Model.GetType().GetProperty(property).SetValue(Model, value);

        protected static object Get(string property) => Model.GetType().GetProperty(property).GetValue(Model);

        protected static void Run(string command, object parameter = null)
        {
            // The property must hold an ICommand, or the cast throws; Execute is called without
            // asking CanExecute first.
            var cmd = (System.Windows.Input.ICommand)Get(command);
            cmd.Execute(parameter);
        }

        protected static string Screen => string.Join("\n", DeviceHost.Describe(Page));

        /// <summary>Logs in from the login page and waits for the home grid.</summary>
        protected static void Login(string user, string password)
        {
            // Waits for the login page first, so this helper can be called right after the
            // constructor has started the app.
            WaitPage<Module.Auth.LoginPage>();
            Set("Username", user);
            Set("Password", password);
            Run("LoginCommand");
            WaitPage<MobileFramework.Forms.StandardPage.GridLayoutMenu.GridLayoutPage>();
        }

        /// <summary>Opens a module as a home tile tap does.</summary>
        protected static void Open(string module) =>
            Device.BeginInvokeOnMainThread(() => MobileFramework.Engine.AppEngine.Instance.Navigation.GoTo(module));

        protected static async Task<string> Post(string path, string json, string token = null)
        {
            using var http = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:5080/api/" + path) { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") };
            if (token != null) request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            var response = await http.SendAsync(request).ConfigureAwait(false);
            // Status and body come back in one string, for example "400 " followed by the error
            // JSON, so a test can check both at once; ConfigureAwait(false) keeps the
            // continuations off any captured context.
            return (int)response.StatusCode + " " + await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }
    }
}
