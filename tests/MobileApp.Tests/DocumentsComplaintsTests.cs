/*
 * End-to-end tests of the useful-documents module and the requests-and-complaints module. Each
 * test logs in as cliente1, opens the module either from the grid or with navigation options, and
 * drives the page through its view model. It then checks three things: the screen text, the file
 * the device opened, and the records in the server's Store. The same Store is also edited before a
 * module opens, to set up the empty-list case.
 */
using System.IO;
using System.Linq;
using DeviceStandIn;
using Microsoft.Extensions.DependencyInjection;
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using MobileFramework.Forms.StandardPage.GridLayoutMenu;
using Module.Documenti;
using Module.Richieste;
using ServerStandIn;
using Xamarin.Forms;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Jobs 17 and 18: useful documents (007), requests and complaints (008).</summary>
    public class DocumentsComplaintsTests : AppTest
    {
        /// <summary>
        /// The Store registered in the server's service container; tests read it to work out
        /// expected results and write to it to seed data.
        /// </summary>
        Store Store => Server.Services.GetRequiredService<Store>();

        [Fact]
        public void CustomerListsUsefulDocumentsAndOpensOne()
        {
            Login("cliente1", "Cliente.2024");
            Open(DocumentiService.NAME);
            WaitPage<DocumentiUtiliPage>();
            // The expected rows: documents marked for listing with no role restriction, newest
            // first, so docs[0] should be the first row on screen.
            var docs = Store.Data.Documenti.Where(d => d.InElenco && d.Ruoli.Count == 0).OrderByDescending(d => d.DataCreazione).ToList();
            // Waits for a ListView with exactly the expected number of items, not just for any
            // list to appear.
            WaitFor(() => Elements<ListView>().FirstOrDefault(l => l.ItemsSource.Cast<object>().Count() == docs.Count), "the documents");
            Assert.Contains("1. " + docs[0].Descrizione, Screen);
            Assert.True(DeviceHost.Select(0, "md-picture-as-pdf"));
            var opened = WaitFor(() => DeviceHost.Opened.FirstOrDefault(), "the opened document");
            // The served file and the file opened on the device must match byte for byte.
            Assert.Equal(File.ReadAllBytes(Store.FilePath(docs[0].File)), File.ReadAllBytes(opened));
        }

        [Fact]
        public void EmptyDocumentListAlertsAndGoesBack()
        {
            Login("cliente1", "Cliente.2024");
            // Runs after login but before the module opens, so the module finds no listed
            // documents. It should then show "Nessun record trovato" and return to the grid.
            Store.Data.Documenti.ForEach(d => d.InElenco = false);
            Open(DocumentiService.NAME);
            Answer("Nessun record trovato");
            WaitPage<GridLayoutPage>();
        }

        [Fact]
        public void ComplaintFromAnInvoiceIsSentWithItsLockedSubject()
        {
            Login("cliente1", "Cliente.2024");
            var options = new DinamicRunModuleOptions();
            // The subject arrives through the options map under the key "object", and the next
            // lines check that the page shows it and locks it.
            options.AddMapValue("object", "Fattura 123");
            Device.BeginInvokeOnMainThread(() => AppEngine.Instance.Navigation.GoTo(RichiesteReclamiService.NAME, options));
            WaitPage<RichiesteReclamiPage>();
            // Returns a snapshot of the screen only once the subject text appears; until then the
            // lambda gives null and the polling goes on.
            var screen = WaitFor(() => Screen.Contains("Fattura 123") ? Screen : null, "the subject");
            Assert.Contains("C000001", screen);
            Assert.False(Elements<Entry>().Single(e => e.Text == "Fattura 123").IsEnabled);
            Set("RequestText", "Importo non corretto");
            Run("EseguiCommand");
            Answer("Messaggio inviato");
            WaitPage<GridLayoutPage>();
            // Exactly one complaint must be stored, and it must carry the user, the subject, the
            // text and a date.
            var stored = Assert.Single(Store.Data.Reclami);
            Assert.Equal("cliente1", (string)stored["Utente"]);
            Assert.Equal("Fattura 123", (string)stored["Oggetto"]);
            Assert.Equal("Importo non corretto", (string)stored["Testo"]);
            Assert.NotNull(stored["Data"]);
        }

        [Fact]
        public void BlankTextIsStoppedAndNothingIsSent()
        {
            Login("cliente1", "Cliente.2024");
            Open(RichiesteReclamiService.NAME);
            WaitPage<RichiesteReclamiPage>();
            // When the module is opened without options, the test waits until the subject field is
            // editable before filling it in.
            Assert.True(DeviceHost.RunUntil(() => (bool)Get("IsRequestObjectEnabled"), Timeout));
            Set("RequestObject", "Consegna");
            // Whitespace-only text counts as blank: the required-fields dialog appears, nothing is
            // stored, and the page stays open.
            Set("RequestText", "  ");
            Run("EseguiCommand");
            Answer("Compila i campi obbligatori");
            Assert.Empty(Store.Data.Reclami);
            Assert.IsType<RichiesteReclamiPage>(Page);
        }

        /// <summary>
        /// Shorthand for the elements of the current page, as DeviceHost.Elements lists them,
        /// filtered to type T.
        /// </summary>
        static System.Collections.Generic.IEnumerable<T> Elements<T>() => DeviceHost.Elements(Page).OfType<T>();
    }
}
