/*
 * Drives the pre-order and quote forms and checks what reaches the server's data. The pre-order
 * page loads the customer, destinations, time slots and products asynchronously. The helpers
 * therefore wait for each load before setting the next field. They accept the products only when
 * the picker's source is the shared container's list. Each validation step runs the request
 * command and expects one alert. A successful send is checked against the last order or quote
 * stored on the server.
 */
using System.Linq;
using DeviceStandIn;
using Microsoft.Extensions.DependencyInjection;
using MobileFramework.Forms.StandardPage.GridLayoutMenu;
using Module.Common.Data.Anagrafiche;
using Module.Page.Clienti;
using Module.Page.Destinazioni;
using Module.PreOrdine;
using ServerStandIn;
using Xamarin.Forms;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Jobs 15 and 16: pre-order and quote request (005).</summary>
    public class PreOrderQuoteTests : AppTest
    {
        /// <summary>
        /// The server's held data, where the orders and quotes the app sends are read back.
        /// </summary>
        Data Held => Server.Services.GetRequiredService<Store>().Data;

        [Fact]
        public void CustomerUserSendsPreOrder_SecondOneIsAlreadySent()
        {
            Login("cliente2", "Bianchi.2024");
            OpenPreOrder();
            SelectDepot(2, 3); // D02 Deposito Torino
            Assert.Contains("Corso Vercelli 88", Screen);
            Assert.False((bool)Get("IsCustomerVisible"));
            // The product picker starts with a blank entry, and index counts include it: here two
            // products for this depot.
            Assert.Equal(new[] { " ", "Cemento Portland 42,5 R (sacco 25 kg)", "Ghiaia 8-16 mm (t)" }, Products);
            WaitFor(() => Slots == 1 ? "one" : null, "the depot's only time slot");
            Assert.Equal(0, Get("FasciaOrariaSelectedIndex")); // chosen by itself
            // Changing the delivery date reloads the products; a week ahead, one more product is
            // offered, giving four entries.
            Set("DataConsegna", System.DateTime.Today.AddDays(7));
            WaitFor(() => Products.Count == 4 && ProductsLoaded ? "ok" : null, "the products of that date");
            Assert.Equal("Malta premiscelata (sacco 25 kg)", Products[3]);
            Set("Nota", "Scarico dal retro");
            // Index 3 is the newly offered product.
            FillAndSend(product: 3, quantity: "10", price: "7.5");
            var alert = WaitDialog();
            // The alert ends with the number the server gave the new order.
            Assert.Equal("Creazione preordine dalla sessione corrente\n" + Held.Ordini.Last().NumeroOrdine, alert.Message);
            alert.Tap(alert.Buttons[0]);
            WaitPage<GridLayoutPage>();
            var order = Held.Ordini.Last();
            // Compares the stored order's customer, destination, depot, time slot, product, note
            // and state in one tuple.
            Assert.Equal(("C000002", "D001", "D02", "G", "P005", "Scarico dal retro", "A"),
                (order.CodiceCliente, order.CodiceDestinazione, order.CodiceDeposito, order.OrarioConsegna, order.Righe[0].CodiceProdotto, order.Nota, order.StatoOrdine));

            OpenPreOrder();
            SelectDepot(2, 3);
            WaitFor(() => Slots == 1 && (int)Get("FasciaOrariaSelectedIndex") == 0 ? "one" : null, "the depot's only time slot");
            FillAndSend(product: 2, quantity: "4", price: "25");
            // The second send is refused, and afterwards the last stored order has state S.
            Answer("Esiste già un preordine inviato al sistema");
            Assert.Equal("S", Held.Ordini.Last().StatoOrdine);
        }

        [Fact]
        public void AgentPreOrder_ChecksComeInOrder_ThenTheCodeEntryAndDestinationModalSend()
        {
            Login("agente1", "Agente.2024");
            OpenPreOrder();
            Assert.True((bool)Get("IsCustomerVisible"));
            // With no customer the first check fires; each later Send removes one cause and
            // expects the next alert in order.
            Send("Cliente obbligatorio");

            Assert.True(DeviceHost.Type("Codice cliente", "C000001"));
            // Typing the code loads the customer; several destinations enable the field but leave
            // none chosen.
            WaitFor(() => Get("CustomerObject"), "the customer");
            WaitFor(() => (bool)Get("IsDestinationEnabled") ? "several" : null, "the destinations");
            Assert.Null(Get("DestinationCode"));
            Send("Destinazione obbligatoria");

            Run("OpenDestinationListModalCommand");
            WaitPage<DestinationListModal>();
            Assert.Equal(3, ((DestinationListModalViewModel)Model).SearchList.Count);
            // Row 1 of the modal's three destinations is D002.
            DeviceHost.Select(1);
            WaitPage<PreOrdinePage>();
            Assert.Equal("D002", Get("DestinationCode"));

            Set("DepositoSelectedIndex", 1); // D01 Deposito Milano: three slots, none chosen by itself
            WaitFor(() => Slots == 3 && ProductsLoaded ? "slots" : null, "the depot's time slots and products");
            // Three slots with none chosen, so the slot check comes next.
            Send("Selezionare una fascia oraria valida");
            Set("FasciaOrariaSelectedIndex", 2);
            Send("Prodotto obbligatorio");
            Set("ProdottoDisponibileSelectedIndex", 2);
            Set("QuantitaRichiesta", "0");
            // Zero counts as an invalid quantity.
            Send("Quantità non valida");
            Assert.True((bool)Get("IsNotPrezzoVisible")); // listino L01: the fixed-price label
            Set("QuantitaRichiesta", "5");
            Run("RequestCommand");
            Answer("Creazione preordine dalla sessione corrente");
            var order = Held.Ordini.Last();
            // Slot index 2 is stored as N, and the agent's user name is kept on the order.
            Assert.Equal(("C000001", "D002", "N", "agente1"), (order.CodiceCliente, order.CodiceDestinazione, order.OrarioConsegna, order.Utente));
        }

        [Fact]
        public void ChangingTheCustomerReloadsDestinationsSlotsAndPrice()
        {
            Login("agente1", "Agente.2024");
            OpenPreOrder();
            Set("DepositoSelectedIndex", 1);
            WaitFor(() => Products.Count == 4 && ProductsLoaded ? "ok" : null, "the depot's products");
            Assert.True(DeviceHost.Type("Codice cliente", "C000001"));
            // Entering a customer reloads the time slots for that customer: three for this one.
            WaitFor(() => Slots == 3 && ProductsLoaded ? "slots" : null, "C000001's slots");
            WaitFor(() => (bool)Get("IsDestinationEnabled") ? "several" : null, "C000001's destinations");
            // A slot is chosen before switching customer, so the later -1 shows the switch cleared
            // it.
            Set("FasciaOrariaSelectedIndex", 2);

            Run("OpenCustomerSeachModalCommand");
            WaitPage<CustomerSearchFilterModal>();
            Set("RagioneSociale", "Bianchi");
            Run("CercaCommand");
            WaitFor(() => ((CustomerSearchFilterModalViewModel)Model).SearchList.Count == 1 ? "row" : null, "the found customer");
            DeviceHost.Select(0);
            WaitPage<PreOrdinePage>();
            Assert.Equal("C000002", Get("CustomerCode"));
            // The new customer has one destination, which is filled in by itself.
            WaitFor(() => Get("DestinationCode") as string, "the new customer's only destination");
            WaitFor(() => Slots == 2 && ProductsLoaded ? "slots" : null, "C000002's slots and products");
            // The new customer has two slots, and the earlier choice is reset to -1.
            Assert.Equal(-1, Get("FasciaOrariaSelectedIndex"));
            Assert.True((bool)Get("IsPrezzoVisible")); // listino PLT
            Set("FasciaOrariaSelectedIndex", 0);
            Set("ProdottoDisponibileSelectedIndex", 1);
            Set("QuantitaRichiesta", "3");
            // The price is visible for this customer and still empty, so the price check fires.
            Send("Prezzo non valido");

            // A minus sign stays only in front, and does not count among the 8 integer digits.
            Assert.True(DeviceHost.Type("PREZZO", "2-5"));
            // Text typed into the price entry is filtered: 2-5 loses its inner minus and becomes
            // 25.
            Assert.Equal("25", Get("Prezzo"));
            Assert.True(DeviceHost.Type("PREZZO", "-12345678"));
            Assert.Equal("-12345678", Get("Prezzo"));
        }

        [Fact]
        public void QuoteWithProductAndQuantityGetsItsCode()
        {
            Login("cliente1", "Cliente.2024");
            OpenPage<Module.Preventivo.ChiediPreventivoPage>("app-preventivo");
            // The quote page lists five products; index 4 is product P005.
            Assert.Equal(5, ((Module.Preventivo.ChiediPreventivoViewModel)Model).ProductList.Count);
            Set("ProdottoSelectedIndex", 4);
            Set("QuantitaRichiesta", "12");
            Run("RequestCommand");
            // Waits until the server has stored the quote, so that its code can be checked in the
            // alert.
            var quote = WaitFor(() => Held.Preventivi.LastOrDefault(), "the quote on the server");
            Answer("Creazione preventivo dalla sessione corrente\n" + quote.CodicePreventivo);
            WaitPage<GridLayoutPage>();
            Assert.Equal(("C000001", "P005", 12), (quote.CodiceCliente, quote.CodiceProdotto, quote.Quantita));
        }

        [Fact]
        public void QuoteWithoutProductOrQuantityShowsTheMessage()
        {
            Login("cliente1", "Cliente.2024");
            OpenPage<Module.Preventivo.ChiediPreventivoPage>("app-preventivo");
            Set("QuantitaRichiesta", "12");
            Run("RequestCommand");
            // These validation texts appear under the form rather than as alerts.
            WaitFor(() => Screen.Contains("Prodotto obbligatorio") ? "shown" : null, "the message under the form");
            Set("ProdottoSelectedIndex", 0);
            Set("QuantitaRichiesta", "0");
            Run("RequestCommand");
            WaitFor(() => Screen.Contains("Quantità non valida") ? "shown" : null, "the message under the form");
            // Neither attempt stored a quote.
            Assert.Empty(Held.Preventivi);
        }

        /// <summary>
        /// Number of entries in the time-slot picker.
        /// </summary>
        static int Slots => ((PreOrdineViewModel)Model).FasciaOrariaPickerSupport.Items.Count;

        /// <summary>The last product load has reached the picker.</summary>
        static bool ProductsLoaded => ProdottiDisponibiliContainer.Instance.IsReady
            && ((PreOrdineViewModel)Model).ProdottiDisponibiliPickerSupport.Source == ProdottiDisponibiliContainer.Instance.ItemList;

        /// <summary>
        /// The product picker's display texts, blank first entry included.
        /// </summary>
        static System.Collections.Generic.List<string> Products => ((PreOrdineViewModel)Model).ProdottiDisponibiliPickerSupport.Items;

        /// <summary>Waits for the customer's load (its destination, time slots and all products of the date), picks the depot, waits for its products.</summary>
        static void SelectDepot(int index, int products)
        {
            // The customer's only destination arrives first, then the full list of five product
            // entries and the slots. The depot is set only after that, and the last wait accepts
            // its products only once the picker shows the container's latest list.
            WaitFor(() => Get("DestinationCode") as string, "the only destination");
            WaitFor(() => Products.Count == 5 ? "all" : null, "the products of every depot");
            WaitFor(() => FasciaOrariaContainer.Instance.IsReady ? "ok" : null, "the customer's time slots");
            Set("DepositoSelectedIndex", index);
            WaitFor(() => Products.Count == products && ProductsLoaded ? "ok" : null, "the depot's products");
        }

        static void OpenPreOrder() => OpenPage<PreOrdinePage>("app-preordine");

        /// <summary>Opens the module and waits for its page's OnOpenAsync (it ends by blanking the quantity).</summary>
        static void OpenPage<T>(string module) where T : Xamarin.Forms.Page
        {
            Open(module);
            WaitPage<T>();
            WaitFor(() => Get("QuantitaRichiesta") as string, "the page open");
        }

        /// <summary>Sends the pre-order and checks the alert it gives.</summary>
        static void Send(string alert)
        {
            Run("RequestCommand");
            Answer(alert);
        }

        static void FillAndSend(int product, string quantity, string price)
        {
            Set("ProdottoDisponibileSelectedIndex", product);
            Set("QuantitaRichiesta", quantity);
            Set("Prezzo", price);
            // Leaves the resulting alert to the caller, which may need its text or buttons.
            Run("RequestCommand");
        }
    }
}
