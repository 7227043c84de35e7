using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DeviceStandIn;
using MobileFramework.Engine;
using Module.SbloccoOrdini;
using Module.SituazioneContabile;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Jobs 19-20: unlock orders (with account situation and statement) and account statement.</summary>
    public class UnlockStatementTests : AppTest
    {
        /// <summary>The cell of a row as the list view shows it, once the list changes queued for the main thread have reached it.</summary>
        static Cell Row(int row)
        {
            DeviceHost.Pump(TimeSpan.FromMilliseconds(100));
            // The cast to ITemplatedItemsView<Cell> gives the realized cells; First takes the
            // page's first list view.
            return ((ITemplatedItemsView<Cell>)DeviceHost.Elements(Page).OfType<ListView>().First()).TemplatedItems[row];
        }

        /// <summary>
        /// Row lines of Describe are indented two spaces and tagged with the row index, so row 1 is
        /// the line starting "  [row 1]".
        /// </summary>
        static string RowText(int row) => DeviceHost.Describe(Page).First(l => l.StartsWith($"  [row {row}]"));

        /// <summary>Taps the button with that text in a row of the shown list.</summary>
        static void ClickInRow(int row, string text)
        {
            DeviceHost.Pump(TimeSpan.FromMilliseconds(100));
            // Select returns false when that row has no button with the text, which fails the test
            // at once.
            Assert.True(DeviceHost.Select(row, text));
        }

        /// <summary>Asks the server, as the logged-in user, and returns its JSON answer.</summary>
        static JObject ServerData(string api, string json)
        {
            var answer = Post(api, json, AppEngine.Instance.AuthService.AccessToken).Result;
            // The answer is a status, a space, then the JSON body; for "200 {"Data":[]}" the text
            // after the first space parses as {"Data":[]}.
            return JObject.Parse(answer.Substring(answer.IndexOf(' ') + 1));
        }

        /// <summary>
        /// Uses Italian grouping, e.g. 2640 becomes "2.640,00 €", the form the screen shows amounts
        /// in.
        /// </summary>
        static string Money(JToken value) => ((decimal)value).ToString("#,##0.00", CultureInfo.GetCultureInfo("it-IT")) + " €";

        /// <summary>The file the device opened is the server's account statement of the customer.</summary>
        static void AssertStatementOpened(string customer)
        {
            // The last opened file's bytes must equal the server's BlobData decoded from Base64.
            var file = WaitFor(() => DeviceHost.Opened.LastOrDefault(), "the statement");
            var pdf = ServerData("Docs/GetEstrattoContoData", "{\"CodiceCliente\":\"" + customer + "\"}");
            Assert.Equal(Convert.FromBase64String((string)pdf["BlobData"]), File.ReadAllBytes(file));
        }

        /// <summary>Opens a module; the page fills its fields from a worker task (OnOpenAsync), so wait as a user looking at it would.</summary>
        static void OpenPage<T>(string module) where T : Page
        {
            Open(module);
            WaitPage<T>();
            DeviceHost.Pump(TimeSpan.FromMilliseconds(300));
        }

        /// <summary>An agent opens "Sblocco ordini" and fills the search form.</summary>
        static void Search(string customer, string orderNumber = null, string agency = null)
        {
            Login("agente1", "Agente.2024");
            OpenPage<SbloccoOrdiniPage>("app-sbloccoOrdini");
            // The agent sees the customer field; the customer's statement test checks that it is
            // hidden.
            Assert.True((bool)Get("IsCustomerVisible"));
            Set("CustomerCode", customer);
            Set("OrderNumber", orderNumber);
            if (agency != null)
                Set("AgencySelectedIndex", ((List<string>)Get("AgencyList")).IndexOf(agency));
            Set("SearchDateFrom", DateTime.Today.AddDays(-7));
            Run("SearchCommand");
        }

        static void OpenFirstOrder()
        {
            WaitPage<ListaSbloccoPage>();
            // The list page fills its count after opening, so the test waits on it before tapping
            // the first row.
            WaitFor(() => (int)Get("NumeroOrdiniEstratti"), "the locked orders");
            ClickInRow(0, "Seleziona");
            WaitPage<DettaglioSbloccoPage>();
        }

        [Fact]
        public void AgentUnlocksTheBlocksOfAnOrderAndItLeavesTheList()
        {
            Search("C000001", agency: "Agenzia Milano Nord");
            WaitPage<ListaSbloccoPage>();
            Assert.Equal(1, WaitFor(() => (int)Get("NumeroOrdiniEstratti"), "the locked orders"));
            var order = (LockedOrderListItem)Row(0).BindingContext;
            Assert.Equal("0000200005", order.Numero);
            // Icons are compared slot by slot, from Lock1 to Lock4.
            Assert.Equal(new[] { "md-looks-one", "md-crop-square", "md-crop-square", "md-looks-two" },
                new[] { order.Lock1.Icon, order.Lock2.Icon, order.Lock3.Icon, order.Lock4.Icon });

            OpenFirstOrder();
            Assert.Contains("C000001 - Rossi Costruzioni S.r.l.", RowText(0));
            Assert.Contains("2.640,00 €", RowText(1));
            // The note typed in row 1, the first block's row, must come back from the server as
            // that block's NoteBlocco.
            Assert.True(DeviceHost.Type("Note", "Fido verificato", 1));
            ClickInRow(1, "Sblocca");
            WaitFor(() => RowText(1).Contains("Sblocco eseguito"), "the unlock");
            // The server's detail lists the order's blocks; the first must now have state "S", the
            // typed note and the agent as unlocking user.
            var block = ServerData("Order/RecuperaOrdiniDaSbloccareDettaglio", "{\"NumeroOrdine\":\"0000200005\"}")["Data"][0]["ListaBlocchi"][0];
            Assert.Equal(("S", "Fido verificato", "agente1"), ((string)block["StatoBlocco"], (string)block["NoteBlocco"], (string)block["UtenteSblocco"]));
            // Row 2, the second block, still offers its button after the first unlock.
            Assert.Contains("[button] Sblocca", RowText(2));

            ClickInRow(2, "Sblocca");
            WaitFor(() => RowText(2).Contains("Sblocco eseguito"), "the second unlock");
            // With both blocks unlocked, going back must show a list with no orders left.
            DeviceHost.Back();
            WaitPage<ListaSbloccoPage>();
            Assert.Equal(0, Get("NumeroOrdiniEstratti"));
            Assert.DoesNotContain("0000200005", Screen);
            Assert.Empty(DeviceHost.Errors);
        }

        [Fact]
        public void OrderDetailShowsAccountSituationAndOpensTheStatement()
        {
            Search("C000001");
            OpenFirstOrder();
            DeviceHost.Click("Situazione contabile");
            WaitPage<SituazioneContabileModal>();
            // Each amount of the server's account situation must appear on the modal in the Money
            // format.
            var situation = ServerData("Order/RecuperaSitContCliente", "{\"CodiceCliente\":\"C000001\"}");
            foreach (var field in new[] { "ImportoFido", "SituazioneContabile", "DocumentiEmessi", "OrdiniAcquisiti", "FidoResiduo" })
                Assert.Contains(Money(situation[field]), Screen);
            // Closing the modal must return to the order detail before the statement button is
            // tapped.
            DeviceHost.Click("Chiudi");
            WaitPage<DettaglioSbloccoPage>();

            DeviceHost.Click("Estratto conto");
            AssertStatementOpened("C000001");
        }

        [Fact]
        public void SearchWithoutLockedOrdersSaysSoAndGoesBack()
        {
            Search("C000001", "999");
            // Order number 999 matches no locked order, so the dialog text is answered and the
            // search page must show again.
            Answer("Nessun record trovato");
            WaitPage<SbloccoOrdiniPage>();
        }

        [Fact]
        public void BlockNotEnabledForTheUserGivesItsMessageAndStaysLocked()
        {
            Search("C000004", "200007");
            OpenFirstOrder();
            ClickInRow(1, "Sblocca");
            // The server refuses this block for the agent, so the row keeps its button and the
            // server's block stays in state "B".
            Answer("sblocco riservato alla direzione");
            Assert.Contains("[button] Sblocca", RowText(1));
            var block = ServerData("Order/RecuperaOrdiniDaSbloccareDettaglio", "{\"NumeroOrdine\":\"0000200007\"}")["Data"][0]["ListaBlocchi"][0];
            Assert.Equal("B", (string)block["StatoBlocco"]);
        }

        [Fact]
        public void CustomerOpensHisAccountStatement()
        {
            Login("cliente1", "Cliente.2024");
            OpenPage<EstrattoContoPage>("app-estrattoConto");
            // For a customer the code is filled in and the field hidden.
            Assert.Equal("C000001", Get("CustomerCode"));
            Assert.False((bool)Get("IsCustomerVisible"));
            DeviceHost.Click("Apri");
            AssertStatementOpened("C000001");
        }

        [Fact]
        public void UnknownCustomerCodeIsRefused()
        {
            Login("agente1", "Agente.2024");
            OpenPage<EstrattoContoPage>("app-estrattoConto");
            Assert.True((bool)Get("IsCustomerVisible"));
            Set("CustomerCode", "C999999");
            DeviceHost.Click("Apri");
            // An unknown code ends in the refusal dialog, and no file may be opened.
            Answer("Non è stato possibile determinare il codice cliente");
            Assert.Empty(DeviceHost.Opened);
        }
    }
}
