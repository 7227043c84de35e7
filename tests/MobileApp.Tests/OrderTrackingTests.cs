/*
 * Exercises order tracking for a customer and an agent: the search, the order list, the order
 * detail with its invoice PDF, and the complaint opened from a list row. Row positions are looked
 * up by order number in the list view model. The invoice file the device opened is compared with
 * the bytes the server returns for the same document keys.
 */
using System;
using System.IO;
using System.Linq;
using DeviceStandIn;
using MobileFramework.Engine;
using Module.Richieste;
using Module.TracciaOrdini;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Job 21: order tracking (010).</summary>
    public class OrderTrackingTests : AppTest
    {
        [Fact]
        public void CustomerTracksOrderOpensInvoiceAndFilesComplaint()
        {
            Login("cliente1", "Cliente.2024");
            // The home tile is tapped by its text instead of being opened through the module name.
            Assert.True(DeviceHost.Click("Traccia ordini"));
            WaitPage<TracciaOrdiniPage>();
            // For a customer, the form arrives with his own code already filled in.
            Assert.Equal("C000001", Get("CustomerCode"));
            var list = Search();
            Assert.Contains("0000200003", list);
            Assert.Contains("Fatturato", list);
            Assert.Contains("Cantiere Via Roma", list);
            // Another customer's name must not appear in this customer's list.
            Assert.DoesNotContain("Rossi Costruzioni", list);

            // The row index is found by order number, so the test does not depend on the list's
            // sort order.
            var row = Row("0000200003");
            DeviceHost.Select(row);
            WaitPage<DettaglioOrdinePage>();
            Assert.Contains("Cemento Portland 42,5 R (sacco 25 kg)", Screen);
            Assert.Contains("100", Screen);
            Assert.True(DeviceHost.Click("Scarica fattura"));
            var file = WaitFor(() => DeviceHost.Opened.LastOrDefault(), "the invoice PDF");
            // The document keys are read from the detail view model and then used to ask the
            // server for the same invoice.
            var invoice = ((DettaglioOrdineViewModel)Model).Ordine.Entity.Fattura;
            Assert.Equal("FT0000101", invoice.DocumentCode);
            // Substring(4) skips the reply's leading status and separator before the JSON is
            // parsed.
            var server = JObject.Parse(Post("Fatture/GetFatturaData", $"{{\"DocumentCode\":\"{invoice.DocumentCode}\",\"DocumentYear\":\"{invoice.DocumentAnno}\",\"DocumentEnteEmittente\":\"{invoice.DocumentEnteEmittente}\"}}",
                AppEngine.Instance.AuthService.AccessToken).Result.Substring(4));
            Assert.Equal(Convert.FromBase64String((string)server["BlobData"]), File.ReadAllBytes(file));

            DeviceHost.Back();
            WaitPage<ListaOrdiniPage>();
            // The complaint icon on the same list row prefills the subject with the order number.
            Assert.True(DeviceHost.Select(row, "Segnalazioni"));
            WaitPage<RichiesteReclamiPage>();
            Assert.Equal("Reclamo ordine 0000200003", WaitFor(() => Get("RequestObject") as string, "the subject"));
            // No error was recorded by the device host during the whole flow.
            Assert.Empty(DeviceHost.Errors);
        }

        [Fact]
        public void AgentSeesCustomerAndPdfOnlyOnInvoicedOrders()
        {
            Login("agente1", "Agente.2024");
            Open(TracciaOrdiniService.NAME);
            WaitPage<TracciaOrdiniPage>();
            Set("CustomerCode", "C000002");
            // Widening the start to thirty days back brings in both orders this test opens.
            Set("SearchDateFrom", DateTime.Today.AddDays(-30));
            var list = Search();
            // For an agent, each row also names its customer as code and name.
            Assert.Contains("C000002 - Bianchi Asfalti S.p.A.", list);

            // Order 200009 offers no invoice download, while order 200010 has one in the toolbar.
            DeviceHost.Select(Row("0000200009"));
            WaitPage<DettaglioOrdinePage>();
            Assert.DoesNotContain("Scarica fattura", Screen);
            DeviceHost.Back();
            WaitPage<ListaOrdiniPage>();
            DeviceHost.Select(Row("0000200010"));
            WaitPage<DettaglioOrdinePage>();
            Assert.Contains("[toolbar] Scarica fattura", Screen);
        }

        [Fact]
        public void RangeWithoutOrdersSaysSoAndGoesBack()
        {
            Login("cliente2", "Bianchi.2024");
            Open(TracciaOrdiniService.NAME);
            WaitPage<TracciaOrdiniPage>();
            Set("SearchDateFrom", DateTime.Today.AddYears(-2));
            Set("SearchDateTo", DateTime.Today.AddYears(-1));
            Run("SearchCommand");
            // The list page opens first; the no-records alert then sends the app back to the
            // search form.
            WaitPage<ListaOrdiniPage>();
            Answer("Nessun record trovato");
            WaitPage<TracciaOrdiniPage>();
        }


        /// <summary>Runs the search and returns the list page's screen once its rows are in.</summary>
        static string Search()
        {
            Run("SearchCommand");
            WaitPage<ListaOrdiniPage>();
            // The screen description gains a row 0 entry once the list holds at least one row.
            return WaitFor(() => Screen.Contains("[row 0]") ? Screen : null, "the order list");
        }

        /// <summary>
        /// Returns -1 when the number is not in the current list.
        /// </summary>
        static int Row(string number) =>
            ((ListaOrdiniViewModel)Model).SearchList.Select(i => i.Numero).ToList().IndexOf(number);
    }
}
