using System.Linq;
using System.Text.RegularExpressions;
using DeviceStandIn;
using MobileFramework.Engine;
using Module.Auth;
using Module.UserInfo;
using Module.Valutazione;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Jobs 7 (registration), 22 (user info) and 23 (service rating).</summary>
    public class UserInfoRatingTests : AppTest
    {
        [Fact]
        public void RegistrationShowsFunctionNotAvailable()
        {
            WaitPage<LoginPage>();
            // Registration is opened from the login page; after its dialog the login page must
            // still be shown.
            Open("app-registration");
            Answer("Funzione non disponibile");
            Assert.IsType<LoginPage>(Page);
        }

        [Fact]
        public void CustomerChangesPhoneAndConsentAndOpensPrivacy()
        {
            Login("cliente1", "Cliente.2024");
            DeviceHost.Menu();
            SelectRow("Info account");
            WaitUserInfo();
            Assert.Contains("mario.rossi@rossicostruzioni.it", Screen);
            Assert.Contains("+39 02 5551234", Screen);

            // Salva asks to confirm and then reports success, so two dialogs are answered before
            // the new number shows.
            Set("ChangePhoneNumber", true);
            Set("PhoneNumber", "+39 333 7654321");
            Set("IsPrivacy3", true);
            Assert.True(DeviceHost.Click("Salva"));
            Answer("Aggiornamento in corso", "Conferma");
            Answer("Aggiornamento eseguito con successo");
            WaitScreen("+39 333 7654321");
            // The server's user info must hold the new number and Privacy3 as the string "true".
            var info = Post("Anagrafiche/RecuperaInfoUtente", "{}", AppEngine.Instance.AuthService.AccessToken).Result;
            Assert.Contains("\"NumeroTelefono\":\"+39 333 7654321\"", info);
            Assert.Contains("\"Privacy3\":\"true\"", info);

            Assert.True(DeviceHost.Click("Informativa sulla privacy"));
            // The privacy link must make the device open a file ending in informativa_privacy.pdf.
            WaitFor(() => DeviceHost.Opened.FirstOrDefault(f => f.EndsWith("informativa_privacy.pdf")), "the privacy document");
        }

        [Fact]
        public void DifferentEmailsShowMessageAndSendNothing()
        {
            Login("cliente1", "Cliente.2024");
            Open("app-userInfo");
            WaitUserInfo();
            Set("ChangeEmail", true);
            Set("Email", "nuova@example.it");
            Set("EmailConferma", "altra@example.it");
            Run("UpdateDataCommand");
            // The pattern yields null until MessageLabel holds a non-empty string, so WaitFor
            // keeps waiting until then.
            Assert.Contains("le email non corrispondono", WaitFor(() => Get("MessageLabel") is string { Length: > 0 } m ? m : null, "the message"));
            DeviceHost.Pump(System.TimeSpan.FromMilliseconds(300));
            // No dialog may be open and the server keeps the old email, so a mismatch never
            // reaches the confirm step.
            Assert.Empty(Acr.UserDialogs.UserDialogs.OpenDialogs);
            Assert.Contains("mario.rossi@rossicostruzioni.it", Post("Anagrafiche/RecuperaInfoUtente", "{}", AppEngine.Instance.AuthService.AccessToken).Result);
        }

        [Fact]
        public void CustomerRatesAnOrder()
        {
            Login("cliente1", "Cliente.2024");
            Open("app-valutaServizio");
            WaitPage<ValutaServizioPage>();
            Assert.Equal("C000001", Get("CustomerCode"));
            Assert.True(DeviceHost.Click("Cerca"));
            WaitPage<ListaDaValutarePage>();
            Assert.Contains("0000200002", Screen);
            SelectRow("0000200002");
            WaitPage<ValutazioneModal>();
            SelectRow("Buono");
            Assert.True(DeviceHost.Click("Conferma"));
            WaitPage<ListaDaValutarePage>();
            // The rating must appear after the order number on that order's line.
            Assert.Matches("0000200002.*Buono", Screen.Split('\n').First(l => l.Contains("0000200002")));
            SelectRow("0000200002");
            // Tapping a rated order must not open the modal, so after a pump the list page is
            // still shown.
            DeviceHost.Pump(System.TimeSpan.FromMilliseconds(300));
            Assert.IsType<ListaDaValutarePage>(Page);

            var token = AppEngine.Instance.AuthService.AccessToken;
            // The server refuses a second rating of the same order with a status starting with
            // 400.
            Assert.StartsWith("400", Post("Order/InviaValutazione", "{\"NumeroOrdine\":\"0000200002\",\"Valutazione\":5}", token).Result);
            // The wide date range would find the order if it were still open for rating.
            var search = "{\"CodiceCliente\":\"C000001\",\"DataOrdineDal\":\"2000-01-01T00:00:00\",\"DataOrdineAl\":\"2100-01-01T00:00:00\"}";
            Assert.DoesNotContain("0000200002", Post("Order/RecuperaOrdiniDaValutare", search, token).Result);
            Assert.Empty(DeviceHost.Errors);
        }

        [Fact]
        public void ConfirmingWithoutRatingAsksForAValue()
        {
            Login("cliente1", "Cliente.2024");
            Open("app-valutaServizio");
            WaitPage<ValutaServizioPage>();
            Run("SearchCommand");
            WaitPage<ListaDaValutarePage>();
            DeviceHost.Select(0);
            WaitPage<ValutazioneModal>();
            // Confirming with no value chosen must give the prompt and keep the modal shown.
            Run("EseguiCommand");
            Answer("Seleziona un valore valido");
            Assert.IsType<ValutazioneModal>(Page);
        }

        /// <summary>Waits for the user info page to show the data its open task fills in.</summary>
        static void WaitUserInfo()
        {
            WaitPage<UserInfoPage>();
            // The customer code appears once the open task has filled the page, and the pump lets
            // the other fields follow.
            WaitScreen("C000001");
            DeviceHost.Pump(System.TimeSpan.FromMilliseconds(300));
        }

        static void WaitScreen(string text) => WaitFor(() => Screen.Contains(text) ? Screen : null, text + " on the screen");

        /// <summary>Taps the row of the shown list whose text holds <paramref name="text"/>.</summary>
        static void SelectRow(string text)
        {
            // Row lines carry "[row N]"; the first such line holding the text gives N, e.g. "
            // [row 3] ..." selects row 3.
            var line = WaitFor(() => Screen.Split('\n').FirstOrDefault(l => l.Contains("[row ") && l.Contains(text)), "a row with " + text);
            Assert.True(DeviceHost.Select(int.Parse(Regex.Match(line, @"\[row (\d+)\]").Groups[1].Value)));
        }
    }
}
