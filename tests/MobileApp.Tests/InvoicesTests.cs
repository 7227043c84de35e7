/*
 * Drives the invoice screens as a customer and as an agent, and checks each result against the
 * server. Every test logs in, opens a module and waits for its page. It then sets view-model
 * properties and runs commands by name. The Store resolved from the server's services supplies the
 * expected documents and customer flags. Server answers fetched with Post are compared byte for
 * byte with the files the device opened.
 */
using System;
using System.IO;
using System.Linq;
using DeviceStandIn;
using Microsoft.Extensions.DependencyInjection;
using MobileFramework.Engine;
using Module.Fatture;
using Module.MieFatture;
using Module.Page.Clienti;
using Module.Richieste;
using ServerStandIn;
using Xamarin.Forms;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Jobs 13 and 14: my invoices and online invoicing (004).</summary>
    public class InvoicesTests : AppTest
    {
        /// <summary>
        /// Looked up in the server's service container on each access; tests read it to match
        /// opened files to documents and to see the customer flags the app's requests changed.
        /// </summary>
        Store Store => Server.Services.GetRequiredService<Store>();

        [Fact]
        public void CustomerSeesHisInvoicesAtOnceOpensThePdfAndReportsOne()
        {
            Login("cliente1", "Cliente.2024");
            Open(FattureService.NAME);
            WaitPage<FattureListaPage>();
            // Default range today-20..today+3: his three recent invoices, newest first, each state with its colour.
            var rows = Rows();
            Assert.Equal(new[] { "0000000103", "0000000101", "0000000102" }, rows.Select(r => r.Numero));
            // Colours pair with the rows by position: 103 green, 101 black, 102 red.
            Assert.Equal(new[] { Color.Green, Color.Black, Color.Red }, rows.Select(r => r.StatoFatturaColore));
            Assert.Contains("Saldata", Screen);
            Assert.Contains("Scaduta", Screen);
            // Another customer's name must not appear in this customer's list.
            Assert.DoesNotContain("Rossi Costruzioni", Screen);
            var token = AppEngine.Instance.AuthService.AccessToken;
            // Queries the server directly with the app's own token: state 0 for this customer code
            // must yield exactly one invoice, so the filter is checked apart from the screen.
            Assert.Contains("\"Total\":1", Post("Fatture/GetListaFatture", "{\"CodiceCliente\":\"C000001\",\"Stato\":0}", token).Result);

            // Row 0 is the newest invoice, 103, so the PDF icon on it must open document
            // FT0000103.
            Assert.True(DeviceHost.Select(0, "md-picture-as-pdf"));
            var opened = WaitFor(() => DeviceHost.Opened.FirstOrDefault(), "the invoice PDF");
            // The year is taken from today minus ten days, not from today, so the request still
            // names the right year when that date falls in the previous year.
            var answer = Post("Fatture/GetFatturaData", "{\"DocumentEnteEmittente\":\"SEDE\",\"DocumentYear\":\"" + DateTime.Today.AddDays(-10).Year + "\",\"DocumentCode\":\"FT0000103\"}", token).Result;
            // The reply starts with its status code, as the password tests' check for a leading
            // 400 shows; Substring(4) skips it and one separator so that the JSON body parses.
            var blob = System.Text.Json.JsonDocument.Parse(answer.Substring(4)).RootElement.GetProperty("BlobData").GetString();
            // The file the device opened must hold exactly the decoded bytes the server returns.
            Assert.Equal(Convert.FromBase64String(blob), File.ReadAllBytes(opened));

            // The report action on the same row opens a complaint whose subject is prefilled from
            // the invoice number.
            Assert.True(DeviceHost.Select(0, "Segnala"));
            WaitPage<RichiesteReclamiPage>();
            Assert.Equal("Reclamo fattura 0000000103", WaitFor(() => Get("RequestObject") as string, "the subject"));

            // A narrower range lists fewer.
            DeviceHost.Back();
            // Two steps back: from the complaint page to the list, then from the list to the
            // search form.
            DeviceHost.Back();
            WaitPage<FatturePage>();
            // Moving the start from today-20 to today-12 leaves only one of the three invoices in
            // range.
            Set("SearchDateFrom", DateTime.Today.AddDays(-12));
            Run("SearchCommand");
            // Polls the list's own SearchList rather than calling Rows(), because Rows() accepts
            // any non-empty list and this check needs exactly one row.
            Assert.True(DeviceHost.RunUntil(() => Page is FattureListaPage p && p.ViewModel.SearchList.Count == 1, Timeout));
        }

        [Fact]
        public void AgentPicksACustomerInTheSearchModalAndListsHisInvoices()
        {
            OpenAsAgent();
            // The filter text is lower case, and the test still expects the customer to be found.
            Run("OpenCustomerSeachModalCommand");
            WaitPage<CustomerSearchFilterModal>();
            Set("RagioneSociale", "bianchi");
            Run("CercaCommand");
            // Waits until the found customer's code is on screen before tapping the first row.
            WaitFor(() => Screen.Contains("C000002") ? Page : null, "the customer found");
            DeviceHost.Select(0);
            WaitPage<FatturePage>();
            // Picking a row writes that customer's code back into the search form.
            Assert.Equal("C000002", Get("CustomerCode"));
            Run("SearchCommand");
            WaitPage<FattureListaPage>();
            // The picked customer's three invoices come in the same order shape as in the first
            // test: 106, then 104 and 105.
            Assert.Equal(new[] { "0000000106", "0000000104", "0000000105" }, Rows().Select(r => r.Numero));
            Assert.Contains("Bianchi Asfalti S.p.A.", Screen);
        }

        [Fact]
        public void BlankCustomerCodeIsStoppedUnderTheForm()
        {
            OpenAsAgent();
            Run("SearchCommand");
            // The agent leaves the customer code blank, so the reason appears in the form's
            // message label, which is polled until it is a non-empty string.
            Assert.Equal("Codice cliente obbligatorio", WaitFor(() => Get("MessageLabel") is string { Length: > 0 } m ? m : null, "the message"));
        }

        [Fact]
        public void NoInvoiceInTheRangeGivesTheMessage()
        {
            OpenAsAgent();
            Set("CustomerCode", "C000001");
            // A start number of 900 matches none of this customer's invoices, so the search yields
            // the no-records alert.
            Set("NumeroFrom", "900");
            Run("SearchCommand");
            Answer("Nessun record trovato");
            // After the alert is dismissed the search form stays open and no list page is pushed.
            Assert.IsType<FatturePage>(Page);
        }

        [Fact]
        public void CustomerActivatesOnlineInvoicingReadsTheTermsAndDeactivatesIt()
        {
            Login("cliente2", "Bianchi.2024");
            Open(FattureService.NAME);
            WaitPage<FatturePage>();
            // Waits for the page to read the customer's current state; this customer starts
            // without online invoicing.
            Assert.True(DeviceHost.RunUntil(() => (bool)Get("StateNotActive"), Timeout));
            Run("AdesioneCommand");
            WaitPage<FatturaOnlinePage>();
            // On the online page an inactive service is shown with a blue message.
            Assert.True(DeviceHost.RunUntil(() => (bool)Get("StateNotActive") && Color.Blue.Equals(Get("MessageLabelColor")), Timeout));

            TapLink("Condizioni del servizio");
            // Each tapped link opens one file on the device, so the count of opened files tells
            // when each one has arrived.
            WaitFor(() => DeviceHost.Opened.Count == 1 ? "" : null, "the first document");
            TapLink("Informativa sulla privacy");
            WaitFor(() => DeviceHost.Opened.Count == 2 ? "" : null, "the second document");
            // Maps each opened file back to the server document with identical bytes, so the order
            // of the codes proves which link opened which document.
            Assert.Equal(new[] { "DOC_FATTURA_ONLINE_1", "DOC_FATTURA_ONLINE_2" }, DeviceHost.Opened.Select(o => Store.Data.Documenti.Single(d =>
                File.ReadAllBytes(Store.FilePath(d.File)).SequenceEqual(File.ReadAllBytes(o))).Code));

            Set("Flag1", true);
            Set("Flag2", true);
            // With both consents set, the apply command activates the service and the server's
            // customer record reflects it.
            Run("ApplyCommand");
            Answer("Servizio fattura online attivato");
            Assert.True(Store.Customer("C000002").FatturaWebAttiva);

            // Reopening the page straight from its own module shows the active state, now with a
            // green message.
            Open(FattureOnlineService.NAME);
            WaitPage<FatturaOnlinePage>();
            Assert.True(DeviceHost.RunUntil(() => (bool)Get("StateActive") && Color.Green.Equals(Get("MessageLabelColor")), Timeout));
            Run("DeactivateCommand");
            // The first alert asks for confirmation and is answered with its confirm button; the
            // second reports the deactivation.
            Answer("Vuoi disattivare il servizio", "Conferma");
            Answer("disattivato");
            Assert.False(Store.Customer("C000002").FatturaWebAttiva);
        }

        [Fact]
        public void MissingConsentGivesItsAlertAndNothingIsSent()
        {
            Login("cliente2", "Bianchi.2024");
            Open(FattureOnlineService.NAME);
            WaitPage<FatturaOnlinePage>();
            Assert.True(DeviceHost.RunUntil(() => (bool)Get("FlagEnabled"), Timeout));
            // Only the first consent is given, so the missing privacy consent produces its alert
            // and the server flag stays false.
            Set("Flag1", true);
            Run("ApplyCommand");
            Answer("accetta l'informativa sulla privacy");
            Assert.False(Store.Customer("C000002").FatturaWebAttiva);
        }

        /// <summary>An agent opens the search page and waits until it has read his role.</summary>
        static void OpenAsAgent()
        {
            Login("agente1", "Agente.2024");
            Open(FattureService.NAME);
            WaitPage<FatturePage>();
            Assert.True(DeviceHost.RunUntil(() => (bool)Get("StateActive"), Timeout)); // the page has filled its fields
        }

        /// <summary>
        /// Polls until the list page has at least one row, then returns a copy of the rows so that
        /// later reloads do not change what the caller asserts on.
        /// </summary>
        static InvoiceListItem[] Rows() =>
            WaitFor(() => (Page as FattureListaPage)?.ViewModel.SearchList.ToArray() is { Length: > 0 } a ? a : null, "the invoice rows");

        static void TapLink(string text)
        {
            // First throws if no label has exactly this text; Single requires exactly one tap
            // recognizer, and SendTapped runs its handler as a real tap would.
            var label = DeviceHost.Elements(Page).OfType<Label>().First(l => l.Text == text);
            label.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(label);
        }
    }
}
