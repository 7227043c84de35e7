// Server stand-in: reference data services (Anagrafiche.*): agencies, customers, destinations,
// depots, time slots, products.
namespace ServerStandIn
{
    public static class AnagraficheApi
    {
        public class ClientiAltIn
        {
            public bool FlagAbilitaConsegna { get; set; }
            public string CodiceCliente { get; set; }
            public string RagioneSocialeCliente { get; set; }
            public string PartitaIvaCliente { get; set; }
        }

        public class CodiceClienteIn
        {
            public string CodiceCliente { get; set; }
        }

        public class OrariIn
        {
            public string Deposito { get; set; }
            public string Cliente { get; set; }
        }

        public class ProdottiDisponibiliIn
        {
            public string CodiceDeposito { get; set; }
            public string CodiceCliente { get; set; }
            public string DataConsegna { get; set; }
        }

        private static object List<T>(IEnumerable<T> items)
        {
            var data = items.ToList();
            return new { Data = data, Total = data.Count };
        }

        private static bool Has(string value) => !string.IsNullOrWhiteSpace(value);

        private static bool Contains(string text, string part) => text != null && text.Contains(part.Trim(), StringComparison.OrdinalIgnoreCase);

        public static void Map(WebApplication app, Store store)
        {
            store.Api(app, "Anagrafiche.RecuperaAgenzie", true, call =>
                List(Agencies(call).Select(a => new { a.CodiceAgenzia, a.RagioneSocialeAgenzia })));

            store.Api(app, "Anagrafiche.RecuperaCoordinateAgenzie", true, call => List(Agencies(call)));

            store.Api(app, "Anagrafiche.RecuperaClienti", true, call =>
                List(call.Store.VisibleCustomers(call.User).Select(CustomerItem)));

            store.Api(app, "Anagrafiche.RecuperaClientiAlt", true, call =>
            {
                var req = call.Read<ClientiAltIn>();
                var customers = call.Store.VisibleCustomers(call.User);
                if (req.FlagAbilitaConsegna)
                    customers = customers.Where(c => c.AbilitaConsegna);
                if (Has(req.CodiceCliente))
                    customers = customers.Where(c => string.Equals(c.CodiceCliente, req.CodiceCliente.Trim(), StringComparison.OrdinalIgnoreCase));
                if (Has(req.RagioneSocialeCliente))
                    customers = customers.Where(c => Contains(c.RagioneSociale, req.RagioneSocialeCliente));
                if (Has(req.PartitaIvaCliente))
                    customers = customers.Where(c => Contains(c.PartitaIva, req.PartitaIvaCliente));
                return List(customers.Select(CustomerItem));
            });

            store.Api(app, "Anagrafiche.RecuperaDestinazioni", true, call =>
            {
                var req = call.Read<CodiceClienteIn>();
                var customer = call.Store.FindVisibleCustomer(call.User, req.CodiceCliente);
                return List((customer?.Destinazioni ?? new List<Destination>()).Select(d => new { d.Codice, d.RagioneSociale, d.Indirizzo, d.Cap, d.Localita, d.Provincia }));
            });

            store.Api(app, "Anagrafiche.RecuperaDepositi", true, call => List(call.Data.Depositi));

            store.Api(app, "Anagrafiche.RecuperaOrari", true, call =>
            {
                var req = call.Read<OrariIn>();
                var slots = call.Data.FasceOrarie
                    .Where(s => Has(req.Deposito) && s.Deposito == req.Deposito.Trim())
                    .Where(s => s.SoloClienti == null || (Has(req.Cliente) && s.SoloClienti.Contains(req.Cliente.Trim(), StringComparer.OrdinalIgnoreCase)));
                return List(slots.Select(s => new { s.Codice, s.Descrizione }));
            });

            store.Api(app, "Anagrafiche.RecuperaProdotti", true, call =>
                List(call.Data.Prodotti.Select(p => new { p.Codice, p.DescrizioneCommerciale })));

            store.Api(app, "Anagrafiche.RecuperaProdottiDisponibili", true, call =>
            {
                var req = call.Read<ProdottiDisponibiliIn>();
                DateTime date = DateConverter.FromRequest(req.DataConsegna, "DataConsegna") ?? DateTime.Today;
                var products = call.Data.Prodotti.Where(p => !p.DisponibileDal.HasValue || p.DisponibileDal.Value.Date <= date.Date);
                if (Has(req.CodiceDeposito))
                    products = products.Where(p => p.Depositi.Contains(req.CodiceDeposito.Trim()));
                if (Has(req.CodiceCliente))
                {
                    // A customer the user may not serve, or not enabled for deliveries, gets nothing.
                    var customer = call.Store.FindVisibleCustomer(call.User, req.CodiceCliente);
                    if (customer == null || !customer.AbilitaConsegna)
                        products = Enumerable.Empty<Product>();
                }
                return List(products.Select(p => new { p.Codice, p.DescrizioneCommerciale }));
            });
        }

        private static object CustomerItem(Customer c) => new { c.CodiceCliente, RagioneSocialeCliente = c.RagioneSociale, c.Listino };

        /// <summary>The agencies of the customers the user may see (all of them for the office).</summary>
        private static IEnumerable<Agency> Agencies(Call call)
        {
            if (call.User.Ruolo == "ufficio")
                return call.Data.Agenzie;
            var codes = call.Store.VisibleCustomers(call.User).Select(c => c.CodiceAgenzia).ToHashSet();
            return call.Data.Agenzie.Where(a => codes.Contains(a.CodiceAgenzia));
        }
    }
}
