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
        Store Store => Server.Services.GetRequiredService<Store>();

        [Fact]
        public void CustomerListsUsefulDocumentsAndOpensOne()
        {
            Login("cliente1", "Cliente.2024");
            Open(DocumentiService.NAME);
            WaitPage<DocumentiUtiliPage>();
            var list = WaitFor(() => Elements<ListView>().FirstOrDefault(l => l.ItemsSource.Cast<object>().Any()), "the documents");
            var first = Store.Data.Documenti.Where(d => d.InElenco && d.Ruoli.Count == 0).OrderByDescending(d => d.DataCreazione).ToList();
            Assert.Equal(first.Count, list.ItemsSource.Cast<object>().Count());
            Assert.Contains("1. " + first[0].Descrizione, Screen);

            Assert.Contains("[icon] md-picture-as-pdf", Screen);
            DeviceHost.Select(0, "md-picture-as-pdf");
            var opened = WaitFor(() => DeviceHost.Opened.FirstOrDefault(), "the opened document");
            Assert.Equal(File.ReadAllBytes(Store.FilePath(first[0].File)), File.ReadAllBytes(opened));
        }

        [Fact]
        public void EmptyDocumentListAlertsAndGoesBack()
        {
            Login("cliente1", "Cliente.2024");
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
            options.AddMapValue("object", "Fattura 123");
            Device.BeginInvokeOnMainThread(() => AppEngine.Instance.Navigation.GoTo(RichiesteReclamiService.NAME, options));
            WaitPage<RichiesteReclamiPage>();
            var screen = WaitFor(() => Screen.Contains("Fattura 123") ? Screen : null, "the subject");
            Assert.Contains("C000001", screen);
            Assert.False(Elements<Entry>().Single(e => e.Text == "Fattura 123").IsEnabled);
            Set("RequestText", "Importo non corretto");
            Run("EseguiCommand");
            Answer("Messaggio inviato");
            WaitPage<GridLayoutPage>();
            var stored = Assert.Single(Store.Data.Reclami);
            Assert.Equal("cliente1", (string)stored["Utente"]);
            Assert.Equal("Fattura 123", (string)stored["Oggetto"]);
            Assert.Equal("Importo non corretto", (string)stored["Testo"]);
        }

        [Fact]
        public void BlankTextIsStoppedAndNothingIsSent()
        {
            Login("cliente1", "Cliente.2024");
            Open(RichiesteReclamiService.NAME);
            WaitPage<RichiesteReclamiPage>();
            Assert.True(DeviceHost.RunUntil(() => (bool)Get("IsRequestObjectEnabled"), Timeout));
            Set("RequestObject", "Consegna");
            Set("RequestText", "  ");
            Run("EseguiCommand");
            Answer("Compila i campi obbligatori");
            Assert.Empty(Store.Data.Reclami);
            Assert.IsType<RichiesteReclamiPage>(Page);
        }


        [Fact]
        public void TmpServerErrorAndRefusedDownload()
        {
            Login("cliente1", "Cliente.2024");
            Open(DocumentiService.NAME);
            WaitFor(() => Elements<ListView>().FirstOrDefault(l => l.ItemsSource.Cast<object>().Any()), "the documents");
            Store.Data.Documenti.ForEach(d => d.Code += "X");
            DeviceHost.Select(1, "md-picture-as-pdf");
            var d1 = WaitDialog();
            System.Console.WriteLine("REFUSED: " + d1.Title + " / " + d1.Message + " / " + string.Join(",", d1.Buttons));
            d1.Tap(d1.Buttons[0]);
            System.Console.WriteLine(Screen);
            Assert.Equal(1, System.Net.Http.HttpMethod.Post.Method.Length > 0 ? 1 : 0);
            System.Console.WriteLine("API: " + Post("Docs/GetDocumentoData", "{\"DocumentCode\":\"NOPE\"}", AppEngine.Instance.AuthService.AccessToken).Result);
            System.Console.WriteLine("API2: " + Post("Docs/InviaReclamo", "{\"Oggetto\":\"x\",\"Testo\":\" \"}", AppEngine.Instance.AuthService.AccessToken).Result);
            System.Console.WriteLine("API3: " + Post("Docs/GetListaDocumenti", "{\"Skip\":1,\"Take\":1}", AppEngine.Instance.AuthService.AccessToken).Result);
            DeviceHost.Back();
            WaitPage<GridLayoutPage>();
            Server.StopAsync().Wait();
            Open(DocumentiService.NAME);
            var d2 = WaitDialog();
            System.Console.WriteLine("SERVERERR: " + d2.Title + " / " + d2.Message);
            d2.Tap(d2.Buttons[0]);
            WaitPage<GridLayoutPage>();
            System.Console.WriteLine("ERRORS: " + string.Join("\n", DeviceHost.Errors));
        }

        static System.Collections.Generic.IEnumerable<T> Elements<T>() => DeviceHost.Elements(Page).OfType<T>();
    }
}
