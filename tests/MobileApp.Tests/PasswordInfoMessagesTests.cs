/*
 * Covers password change, password recovery, settings, app information, contacts and the message
 * list through shared login, open, set and run helpers. The password tests start from a user whose
 * login forces the change page. They then check the server's state by logging in or by posting to
 * it directly. The message tests compare list rows read from the screen description with message
 * statuses read back from the server. They also add a message to the server's data under a lock to
 * test reloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using DeviceStandIn;
using MobileFramework.Engine;
using MobileFramework.Forms.StandardPage;
using MobileFramework.Forms.StandardPage.GridLayoutMenu;
using MobileFramework.Forms.StandardPage.PushMessage;
using Module.Auth;
using Module.Settings;
using ServerStandIn;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Jobs 6-11: change password, recovery password, settings, app information, contacts, messages.</summary>
    public class PasswordInfoMessagesTests : AppTest
    {
        [Fact]
        public void ExpiredUserChangesPasswordAndLogsInWithTheNewOne()
        {
            OpenForcedChangePassword();
            ChangePassword("Scaduta.2023", "Nuova.2025", "Nuova.2025");
            // A successful change returns to the login page rather than logging the user in.
            WaitPage<LoginPage>();
            Assert.Equal("Nuova.2025", AppEngine.Instance.AuthService.Password); // passwords not saved
            Set("Username", "scaduto1");
            Set("Password", "Scaduta.2023");
            Run("LoginCommand");
            // The old password is now refused, and the login form shows the refusal in its message
            // label.
            Assert.Contains("non corretti", WaitFor(() => (Get("MessageLabel") as string) is { Length: > 0 } m ? m : null, "the login message"));
            Login("scaduto1", "Nuova.2025");
        }

        [Fact]
        public void DifferentNewPasswordsGiveTheAlert()
        {
            OpenForcedChangePassword();
            ChangePassword("Scaduta.2023", "Nuova.2025", "Nuova.2026");
            Answer("non coincidono");
            Assert.IsType<ChangePasswordPage>(Page);
            // Nothing reached the server: the expired password is still the current one.
            Assert.StartsWith("400", Post("Authorize/UpdateUserPassword", "{\"UserName\":\"scaduto1\",\"OldPassword\":\"Nuova.2025\",\"NewPassword\":\"Altra.2025\"}").Result);
        }

        [Fact]
        public void TooShortNewPasswordIsRefusedWithTheServerMessage()
        {
            OpenForcedChangePassword();
            ChangePassword("Scaduta.2023", "Ab.1", "Ab.1");
            // The length rule comes from the server: its message is shown as an alert and the
            // change page stays open.
            Answer("almeno 8 caratteri");
            Assert.IsType<ChangePasswordPage>(Page);
        }

        [Fact]
        public void SideMenuChangePasswordShowsUsePanelAlert()
        {
            Login("cliente1", "Cliente.2024");
            // From the side menu, the change is refused with an alert pointing to the control
            // panel, and the home grid stays.
            SideMenu("Modifica password");
            Answer("pannello di controllo");
            Assert.IsType<GridLayoutPage>(Page);
        }

        [Fact]
        public void RecoveryPasswordIsNotAvailable()
        {
            WaitPage<LoginPage>();
            Open(RecoveryPasswordService.NAME);
            // Recovery is reached from the login page but only shows a warning dialog, and the
            // login page stays.
            Assert.Equal("Attenzione", WaitDialog().Title);
            Answer("Funzione non disponibile");
            Assert.IsType<LoginPage>(Page);
        }

        [Fact]
        public void SettingsOpensItsPage()
        {
            Login("cliente1", "Cliente.2024");
            SideMenu("Impostazioni");
            Assert.Equal("Impostazioni", WaitPage<SettingsPage>().Title);
        }

        [Fact]
        public void AppInformationShowsVersionAndDeviceData()
        {
            WaitPage<LoginPage>();
            Assert.True(DeviceHost.Click("Informazioni"));
            WaitPage<AppInfoPage>();
            var info = AppEngine.Instance.DeviceInfo;
            // Each device value must appear on screen; only the last 16 characters of the device
            // id are checked, and Substring throws if the id is shorter.
            foreach (var text in new[] { "Informazioni", info.AppVersion, info.AppVersionNumber.ToString(), info.OSVersionToString, info.DeviceUUId.Substring(info.DeviceUUId.Length - 16), "DeviceStandIn" })
                Assert.Contains(text, Screen);
            DeviceHost.Back();
            // The same page is also reachable from the side menu after login.
            Login("cliente1", "Cliente.2024");
            SideMenu("Informazioni");
            WaitPage<AppInfoPage>();
        }

        [Fact]
        public void ContactsTileOpensTheConfiguredAddress()
        {
            WaitPage<LoginPage>();
            Assert.True(DeviceHost.Click("Contatti"));
            // The tile opens the configured address on the device and pushes no page.
            Assert.True(DeviceHost.RunUntil(() => DeviceHost.Opened.Contains("http://127.0.0.1:5080/contatti"), Timeout));
            Assert.IsType<LoginPage>(Page);
        }

        [Fact]
        public void MessagesAreReadDeletedAndReloaded()
        {
            Login("cliente1", "Cliente.2024");
            // The toolbar badge shows the unread count of 2, and tapping it opens the message
            // list.
            Assert.True(DeviceHost.Click("2"));
            WaitPage<MessageListPage>();
            WaitFor(() => Rows.Count == 3, "the messages");
            // Opening the message marks it on the server; its IdStatus is polled until it reads 3.
            Assert.True(DeviceHost.Select(Rows.FindIndex(r => r.Contains("Nuovo listino"))));
            Assert.True(DeviceHost.RunUntil(() => ServerStatus("1001") == 3, Timeout));
            // Records the thread that raised the list's change event; if it stays null, no change
            // happened and the assertion below fails too.
            bool? removedOnMainThread = null;
            ((MessageListViewModel)Model).SearchList.CollectionChanged += (s, e) => removedOnMainThread = MainThread.IsMainThread;
            Trash("Fattura scaduta");
            Assert.True(removedOnMainThread);
            var store = (Store)Server.Services.GetService(typeof(Store));
            // The message is added under a lock on the store, since the server's request handling
            // may touch the same list meanwhile.
            lock (store)
                store.Data.Messaggi.Add(new Message { Uuid = "nuovo-1", Title = "Consegne sabato", Text = "Sabato le consegne sono sospese.", DateInsert = DateTime.Now.AddMinutes(-1), Utenti = { "cliente1" } });
            Run("ReloadMessages");
            WaitFor(() => Rows.Any(r => r.Contains("Consegne sabato")), "the reloaded messages");
            // Three rows again, because one message was deleted and one added.
            Assert.Equal(3, Rows.Count);
            Assert.Empty(DeviceHost.Errors);
        }

        [Fact]
        public void UnreadCountLeavesOutReadExpiredAndDeletedMessages()
        {
            Login("cliente1", "Cliente.2024");
            // The server lists 4: one already read, one expired.
            Assert.Contains("[toolbar] 2", Screen);
            Run("MessagesCommand");
            WaitPage<MessageListPage>();
            WaitFor(() => Rows.Count == 3, "the messages");
            Assert.True(DeviceHost.Select(Rows.FindIndex(r => r.Contains("Nuovo listino"))));
            Assert.True(DeviceHost.RunUntil(() => ServerStatus("1001") == 3, Timeout));
            SideMenu("Home");
            WaitPage<GridLayoutPage>();
            // Reading one message lowers the badge from 2 to 1.
            Assert.Contains("[toolbar] 1", Screen);
            Run("MessagesCommand");
            WaitPage<MessageListPage>();
            WaitFor(() => Rows.Count == 3, "the messages");
            Trash("Fattura scaduta");
            SideMenu("Home");
            WaitPage<GridLayoutPage>();
            // Deleting the other unread message brings the count to zero, so the alert icon goes
            // off.
            Assert.False((bool)Get("NotificationIconAlert"));
        }

        [Fact]
        public void AfterLogoutAnotherUserGetsOnlyHisMessages()
        {
            Login("cliente1", "Cliente.2024");
            // Logs out through the logout module before the second user signs in.
            Open("sys-logout");
            Login("agente1", "Agente.2024");
            Run("MessagesCommand");
            WaitPage<MessageListPage>();
            WaitFor(() => Rows.Count > 0, "the messages");
            // Each row text is cut down to its title: the part before " | ", after the "] " that
            // closes the row tag.
            Assert.Equal(new[] { "Ordini da sbloccare" }, Rows.Select(r => r.Split(" | ")[0].Split("] ")[1]));
        }

        /// <summary>
        /// Rows are the indented row entries of the page description, read fresh on every access.
        /// </summary>
        static List<string> Rows => DeviceHost.Describe(Page).Where(l => l.StartsWith("  [row ")).ToList();

        /// <summary>Taps the trash icon of the message with that title and waits for its row to go.</summary>
        static void Trash(string title)
        {
            // FindIndex gives -1 when no row has the title.
            Assert.True(DeviceHost.Select(Rows.FindIndex(r => r.Contains(title)), "fa-trash-o"));
            WaitFor(() => Rows.Any(r => r.Contains(title)) ? null : "gone", "the row removed");
        }

        /// <summary>The server's IdStatus of message 6f1c...&lt;suffix&gt; for the signed-in user.</summary>
        static int ServerStatus(string suffix)
        {
            // Uses the app's current access token, so the statuses belong to the signed-in user;
            // Substring(4) drops the reply's leading status.
            var reply = Post("Notify/GetMessages", "{}", AppEngine.Instance.AuthService.AccessToken).Result;
            var data = JsonDocument.Parse(reply.Substring(4)).RootElement.GetProperty("Data");
            // First throws if no message id ends with the suffix.
            return data.EnumerateArray().First(m => m.GetProperty("Uuid").GetString().EndsWith(suffix)).GetProperty("IdStatus").GetInt32();
        }

        /// <summary>Logs the expired user in: the login answers 4:7 and the change-password page opens.</summary>
        static void OpenForcedChangePassword()
        {
            WaitPage<LoginPage>();
            Set("Username", "scaduto1");
            Set("Password", "Scaduta.2023");
            Run("LoginCommand");
            WaitPage<ChangePasswordPage>();
        }

        static void ChangePassword(string old, string password, string again)
        {
            Set("OldPassword", old);
            Set("NewPassword", password);
            Set("NewPassword2", again);
            // Only runs the command; each caller checks the resulting page or alert.
            Run("EseguiCommand");
        }

        /// <summary>Opens the side menu and taps the entry with that text.</summary>
        static void SideMenu(string entry)
        {
            Assert.True(DeviceHost.Menu());
            // The screen text is the assertion message, so a missing entry shows what was on
            // screen.
            Assert.True(DeviceHost.Select(Rows.FindIndex(r => r.Contains(entry))), Screen);
        }
    }
}
