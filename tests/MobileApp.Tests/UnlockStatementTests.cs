using System;
using System.Linq;
using DeviceStandIn;
using MobileFramework.Engine;
using Module.SbloccoOrdini;
using Module.SituazioneContabile;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace MobileApp.Tests
{
    /// <summary>Jobs 19-20: unlock orders (with account situation and statement) and account statement.</summary>
    public class UnlockStatementTests : AppTest
    {
        readonly ITestOutputHelper output;

        public UnlockStatementTests(ITestOutputHelper output) { this.output = output; }

        /// <summary>Taps the button with that text in row <paramref name="row"/> of the shown list.</summary>
        static void ClickInRow(int row, string text)
        {
            var list = DeviceHost.Elements(Page).OfType<ListView>().First();
            var cell = (ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[row];
            var button = DeviceHost.Elements(cell).OfType<Button>().First(b => b.Text == text);
            ((IButtonController)button).SendClicked();
        }

        static string[] UserDialogsLog() => Acr.UserDialogs.UserDialogs.OpenDialogs.Select(d => d.Kind + ": " + d.Title + ": " + d.Message).ToArray();

        [Fact]
        public void Explore()
        {
            Login("agente1", "Agente.2024");
            Open("app-sbloccoOrdini");
            WaitPage<SbloccoOrdiniPage>();
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            output.WriteLine(Screen);
            Set("CustomerCode", "C000001");
            Set("SearchDateFrom", DateTime.Today.AddDays(-10));
            Run("SearchCommand");
            WaitPage<ListaSbloccoPage>();
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            output.WriteLine(Screen);
            ClickInRow(0, "Seleziona");
            WaitPage<DettaglioSbloccoPage>();
            output.WriteLine(Screen);
            DeviceHost.Click("Situazione contabile");
            WaitPage<SituazioneContabileModal>();
            output.WriteLine(Screen);
            DeviceHost.Click("Chiudi");
            WaitPage<DettaglioSbloccoPage>();
            DeviceHost.Click("Estratto conto");
            WaitFor(() => DeviceHost.Opened.LastOrDefault(), "pdf");
            output.WriteLine(string.Join("\n", DeviceHost.Opened));
            output.WriteLine(string.Join("\n", UserDialogsLog()));
            var rows = ((ITemplatedItemsView<Cell>)DeviceHost.Elements(Page).OfType<ListView>().First()).TemplatedItems;
            ((LockedOrderDetailListItem)rows[1].BindingContext).NotaSblocco = "ok agente";
            ClickInRow(1, "Sblocca");
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            output.WriteLine(Screen);
            output.WriteLine(string.Join("\n", UserDialogsLog()));
            output.WriteLine(Post("Order/RecuperaOrdiniDaSbloccareDettaglio", "{\"NumeroOrdine\":\"0000200005\"}", AppEngine.Instance.AuthService.AccessToken).Result);
            ClickInRow(2, "Sblocca");
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            DeviceHost.Back();
            WaitPage<ListaSbloccoPage>();
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            output.WriteLine(Screen);
            output.WriteLine(string.Join("\n", DeviceHost.Errors));
        }

        [Fact]
        public void Explore2()
        {
            Login("agente1", "Agente.2024");
            Open("app-estrattoConto");
            WaitPage<EstrattoContoPage>();
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            output.WriteLine(Screen);
            Run("OpenCustomerSeachModalCommand");
            WaitPage<Module.Page.Clienti.CustomerSearchFilterModal>();
            output.WriteLine(Screen);
            Set("RagioneSociale", "Bianchi");
            Run("CercaCommand");
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            output.WriteLine(Screen);
            DeviceHost.Select(0);
            WaitPage<EstrattoContoPage>();
            output.WriteLine(Screen);
            DeviceHost.Click("Apri");
            WaitFor(() => DeviceHost.Opened.LastOrDefault(), "pdf");
            output.WriteLine(string.Join("\n", DeviceHost.Opened));
            Set("CustomerCode", "C999999");
            DeviceHost.Click("Apri");
            var d = WaitDialog();
            output.WriteLine(d.Title + ": " + d.Message);
            d.Tap(d.Buttons[0]);
            // sblocco no result / not enabled
            Open("app-sbloccoOrdini");
            WaitPage<SbloccoOrdiniPage>();
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            output.WriteLine(string.Join(",", (System.Collections.IEnumerable)Get("AgencyList")));
            Set("OrderNumber", "999");
            Run("SearchCommand");
            d = WaitDialog();
            output.WriteLine(d.Title + ": " + d.Message);
            d.Tap(d.Buttons[0]);
            WaitPage<SbloccoOrdiniPage>();
            Set("OrderNumber", "200006");
            Run("SearchCommand");
            WaitPage<ListaSbloccoPage>();
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            ClickInRow(0, "Seleziona");
            WaitPage<DettaglioSbloccoPage>();
            output.WriteLine(Screen);
            ClickInRow(2, "Sblocca");
            d = WaitDialog();
            output.WriteLine(d.Title + ": " + d.Message);
            output.WriteLine(string.Join("\n", DeviceHost.Errors));
        }
    }
}
