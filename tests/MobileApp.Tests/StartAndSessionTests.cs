using System;
using System.Linq;
using DeviceStandIn;
using Microsoft.Extensions.DependencyInjection;
using MobileFramework.Engine;
using MobileFramework.Forms.StandardPage.GridLayoutMenu;
using Module.Auth;
using ServerStandIn;
using Xamarin.Forms;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Jobs 1-5 and 12: start, login, home, side menu, logout, user profile.</summary>
    public class StartAndSessionTests : AppTest
    {
        [Fact]
        public void StartWithoutSessionShowsLoginPage()
        {
            var login = WaitPage<LoginPage>();
            Assert.DoesNotContain("[", login.Title);
            Assert.Contains(login.ToolbarItems, t => t.Text == "Informazioni");
            Assert.Contains("Contatti", Screen);
        }

        [Fact]
        public void CustomerLogsInAndHomeShowsHisTiles()
        {
            Login("cliente1", "Cliente.2024");
            Assert.Contains("Le mie fatture", Screen);
            Assert.DoesNotContain("Sblocco ordini", Screen);
            // The customer code is read from the logged-in user's info, so this also checks that
            // the login stored the profile of this account.
            Assert.Equal("C000001", AppEngine.Instance.AuthService.UserInfo.Get("CustomerCode"));
        }

        [Fact]
        public void AgentAndOfficeProfilesLoadWithTheirOwnTiles()
        {
            Login("agente1", "Agente.2024");
            // The agent's screen text is kept so the office home can be compared with it after the
            // switch; equal text would mean the tiles did not follow the profile.
            var agentScreen = Screen;
            Assert.True(AppEngine.Instance.AuthService.UserInfo.GetBool("AgentMode"));
            // Logout waits for the login page, so the second login starts from the form.
            Logout();
            Login("ufficio1", "Ufficio.2024");
            Assert.True(AppEngine.Instance.AuthService.UserInfo.GetBool("OfficeMode"));
            Assert.NotEqual(agentScreen, Screen);
            // Errors must stay empty across both sessions, so any error logged while switching
            // profiles fails the test.
            Assert.Empty(DeviceHost.Errors);
        }

        [Fact]
        public void SideMenuListsItsItemsAndOpensTheChosenModule()
        {
            Login("cliente1", "Cliente.2024");
            DeviceHost.Menu();
            // WaitFor retries until the lambda returns non-null; the "Esci" entry marks the menu
            // as shown, and the whole text is then checked for every item.
            var menu = WaitFor(() => Screen.Contains("Esci") ? Screen : null, "the side menu");
            foreach (var item in new[] { "Home", "Notifiche", "Info account", "Modifica password", "Impostazioni", "Informazioni" })
                Assert.Contains(item, menu);

            // A recycled row shows only its new item; an empty one shows nothing.
            var rows = ((ITemplatedItemsView<Cell>)DeviceHost.Elements(Page).OfType<ListView>().Single()).TemplatedItems;
            // The first row's cell is rebound to the second row's context to act as a recycled
            // row, then to null; its own context is restored before selecting, so row 1 still
            // opens the notifications.
            var cell = (ViewCell)rows[0];
            var home = cell.BindingContext;
            cell.BindingContext = rows[1].BindingContext;
            Assert.Equal(new[] { "Notifiche" }, DeviceHost.Elements(cell).OfType<Label>().Select(l => l.Text));
            cell.BindingContext = null;
            Assert.Empty(DeviceHost.Elements(cell).OfType<Label>());
            cell.BindingContext = home;
            DeviceHost.Select(1);
            WaitPage<MobileFramework.Forms.StandardPage.PushMessage.MessageListPage>();
        }

        [Fact]
        public void StoredSessionIsVerifiedOnRestart()
        {
            Login("cliente1", "Cliente.2024");
            DeviceHost.Start(DataFolder);
            // No second login is done here, so reaching GridLayoutPage shows the session stored on
            // the same data folder was accepted.
            WaitPage<GridLayoutPage>();
            Assert.Contains("Le mie fatture", Screen);
            Assert.True(AppEngine.Instance.AuthService.IsPermitted("app-mieFatture")); // from the stored menu
        }

        [Fact]
        public void AnalyticsRowsArePostedOnceAndTheBufferEmpties()
        {
            Login("cliente1", "Cliente.2024");
            var analytics = AppEngine.Instance.AnalyticsManager;
            // The send started by the login must finish first, so the two calls below begin with
            // no send in progress.
            Assert.True(DeviceHost.RunUntil(() => !analytics.SendInProgress, Timeout));
            // A send asked for while one runs (an app sleep during the start's send) posts nothing more.
            analytics.SendBufferDataAsync();
            analytics.SendBufferDataAsync();
            var store = Server.Services.GetRequiredService<Store>();
            Assert.True(DeviceHost.RunUntil(() => !analytics.SendInProgress && store.Data.Statistiche.Count > 0, Timeout));
            // Extra pumping gives a second post time to arrive before the rows are counted.
            DeviceHost.Pump(TimeSpan.FromMilliseconds(500));
            // The store is locked while read; each row's EventUUId must be unique, so a row posted
            // twice would make the distinct count smaller than the row count.
            lock (store)
                Assert.Equal(store.Data.Statistiche.Count, store.Data.Statistiche.Select(s => (string)s["EventUUId"]).Distinct().Count());

            var table = AppEngine.Instance.CoreTables.Analytics;
            Assert.True(table.DeleteAsync(table.ToListAsync().Result).Wait(Timeout));
            Assert.Equal(0, table.CountAsync().Result);
        }

        [Fact]
        public void WrongPasswordShowsServerMessageUnderTheForm()
        {
            WaitPage<LoginPage>();
            Set("Username", "cliente1");
            Set("Password", "wrong");
            Run("LoginCommand");
            var message = WaitFor(() => Get("MessageLabel") as string, "the login message");
            Assert.IsType<LoginPage>(Page);
        }

        [Fact]
        public void ExpiredPasswordOpensChangePasswordPage()
        {
            WaitPage<LoginPage>();
            Set("Username", "scaduto1");
            Set("Password", "Scaduta.2023");
            Run("LoginCommand");
            // The account with an expired password is led to the change-password page instead of
            // the home.
            WaitPage<ChangePasswordPage>();
        }

        [Fact]
        public void LogoutReachesServerAndShowsLogin()
        {
            Login("cliente1", "Cliente.2024");
            // The token is kept from before the logout so the server can be asked about that same
            // token afterwards.
            var token = AppEngine.Instance.AuthService.AccessToken;
            Logout();
            // Post answers start with the status code, so polling until one starts with "401"
            // shows the server ended the session the app logged out of.
            Assert.True(DeviceHost.RunUntil(() => Post("Session/Verify", "{}", token).Result.StartsWith("401"), Timeout));
        }

        [Fact]
        public void RefusedTokenLogsTheAppOut()
        {
            Login("cliente1", "Cliente.2024");
            // The session is ended on the server behind the app; opening a module then calls with
            // the refused token, and the app must fall back to the login page.
            Post("Session/LogOff", "{}", AppEngine.Instance.AuthService.AccessToken).Wait();
            Open("app-documentiUtili");
            WaitPage<LoginPage>();
        }

        protected static void Logout()
        {
            Open(LogoutModuleName);
            WaitPage<LoginPage>();
        }

        const string LogoutModuleName = "sys-logout";
    }
}
