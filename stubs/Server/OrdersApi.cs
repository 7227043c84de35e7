// Server stand-in: order services (Order.*): pre-orders, quotes, order tracking, locked orders and
// their unlocking, account situation, service rating.

namespace ServerStandIn
{
    public static class OrdersApi
    {
        public class PreOrdineIn
        {
            public string CodiceDestinazione { get; set; }
            public string CodiceCliente { get; set; }
            public string CodiceProdotto { get; set; }
            public string DataOrdine { get; set; }
            public int Quantita { get; set; }
            public string OrarioConsegna { get; set; }
            public string Deposito { get; set; }
            public decimal Prezzo { get; set; }
            public string Nota { get; set; }
            public string NotaSblocco { get; set; }
        }

        public class OrdiniBloccatiIn
        {
            public string CodiceCliente { get; set; }
            public string CodiceAgenzia { get; set; }
            public string NumeroOrdine { get; set; }
            public string DataOrdineDal { get; set; }
        }

        public class SbloccoIn
        {
            public string NumeroOrdine { get; set; }
            public string TipoBlocco { get; set; }
            public int Progressivo { get; set; }
            public string Nota { get; set; }
        }

        public class CodiceClienteIn
        {
            public string CodiceCliente { get; set; }
        }

        /// <summary>Order.RecuperaOrdiniDaValutare and Order.RecuperaOrdini (RecuperaOrdiniJsonRequest) send the same filter.</summary>
        public class DaValutareIn
        {
            public string CodiceCliente { get; set; }
            public string DataOrdineDal { get; set; }
            public string DataOrdineAl { get; set; }
        }

        public class ValutazioneIn
        {
            public string NumeroOrdine { get; set; }
            public int Valutazione { get; set; }
        }

        private static bool Has(string value) => !string.IsNullOrWhiteSpace(value);

        private static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        private static string OrderNumber(string value) => value.Trim().PadLeft(10, '0');

        public static void Map(WebApplication app, Store store)
        {
            store.Api(app, "Order.CreaPreOrdine", true, CreaPreOrdine);

            store.Api(app, "Order.CreaPreventivo", true, call =>
            {
                var req = call.Read<PreOrdineIn>();
                string code = Has(req.CodiceCliente) ? req.CodiceCliente : (call.User.Ruolo == "cliente" ? call.User.CodiceCliente : null);
                var customer = code == null ? null : call.Store.VisibleCustomer(call.User, code);
                if (customer != null && Has(req.CodiceDestinazione) && !customer.Destinazioni.Any(d => Same(d.Codice, req.CodiceDestinazione)))
                    throw new ApiError(400, $"Destinazione '{req.CodiceDestinazione}' non trovata per il cliente.");
                var product = Product(call, req.CodiceProdotto);
                DateTime date = DeliveryDate(req.DataOrdine);
                if (req.Quantita <= 0)
                    throw new ApiError(400, "La quantità deve essere maggiore di zero.");
                string prefix = "PRV" + DateTime.Today.Year + "-";
                int next = call.Data.Preventivi.Count(q => q.CodicePreventivo.StartsWith(prefix)) + 1;
                var quote = new Quote
                {
                    CodicePreventivo = prefix + next.ToString("D4"),
                    Utente = call.User.Username, CodiceCliente = customer?.CodiceCliente, CodiceDestinazione = req.CodiceDestinazione,
                    CodiceProdotto = product.Codice, DataOrdine = date, Quantita = req.Quantita
                };
                call.Data.Preventivi.Add(quote);
                return new { quote.CodicePreventivo, Esito = 0 };
            });

            store.Api(app, "Order.RecuperaOrdini", true, call =>
            {
                var req = call.Read<DaValutareIn>();
                if (Has(req.CodiceCliente))
                    call.Store.VisibleCustomer(call.User, req.CodiceCliente);
                DateTime? dal = DateConverter.FromRequest(req.DataOrdineDal, "DataOrdineDal");
                DateTime? al = DateConverter.FromRequest(req.DataOrdineAl, "DataOrdineAl");
                var list = VisibleOrders(call)
                    .Where(o => !Has(req.CodiceCliente) || Same(o.CodiceCliente, req.CodiceCliente))
                    .Where(o => dal == null || o.DataOrdine.Date >= dal.Value.Date)
                    .Where(o => al == null || o.DataOrdine.Date <= al.Value.Date)
                    .OrderByDescending(o => o.DataOrdine)
                    .Select(o => OrderOut(call.Store, o))
                    .ToList();
                return new { Data = list, Total = list.Count };
            });

            store.Api(app, "Order.RecuperaOrdiniDaSbloccare", true, call =>
            {
                var req = call.Read<OrdiniBloccatiIn>();
                DateTime? dal = DateConverter.FromRequest(req.DataOrdineDal, "DataOrdineDal");
                var list = VisibleOrders(call)
                    .Where(o => o.Blocchi.Any(b => b.StatoBlocco == "B"))
                    .Where(o => !Has(req.CodiceCliente) || Same(o.CodiceCliente, req.CodiceCliente))
                    .Where(o => !Has(req.CodiceAgenzia) || Same(call.Store.Customer(o.CodiceCliente)?.CodiceAgenzia, req.CodiceAgenzia))
                    .Where(o => !Has(req.NumeroOrdine) || o.NumeroOrdine == OrderNumber(req.NumeroOrdine))
                    .Where(o => dal == null || o.DataOrdine.Date >= dal.Value.Date)
                    .OrderBy(o => o.DataOrdine).ThenBy(o => o.NumeroOrdine)
                    .Select(o => LockedOrderOut(call, o))
                    .ToList();
                return new { Data = list, Total = list.Count };
            });

            store.Api(app, "Order.RecuperaOrdiniDaSbloccareDettaglio", true, call =>
            {
                var req = call.Read<OrdiniBloccatiIn>();
                if (!Has(req.NumeroOrdine))
                    throw new ApiError(400, "Numero ordine obbligatorio.");
                var order = VisibleOrders(call).FirstOrDefault(o => o.NumeroOrdine == OrderNumber(req.NumeroOrdine) && o.Blocchi.Count > 0)
                    ?? throw new ApiError(400, $"Ordine '{req.NumeroOrdine}' non trovato.");
                return new { Data = new[] { LockedOrderOut(call, order) }, Total = 1 };
            });

            store.Api(app, "Order.InviaSbloccoOrdine", true, call =>
            {
                var req = call.Read<SbloccoIn>();
                var order = Has(req.NumeroOrdine) ? VisibleOrders(call).FirstOrDefault(o => o.NumeroOrdine == OrderNumber(req.NumeroOrdine)) : null;
                if (order == null)
                    throw new ApiError(400, $"Ordine '{req.NumeroOrdine}' non trovato.");
                var block = order.Blocchi.FirstOrDefault(b => b.TipoBlocco == req.TipoBlocco && b.ProgressivoBlocco == req.Progressivo)
                    ?? throw new ApiError(400, $"Blocco {req.TipoBlocco}/{req.Progressivo} non trovato sull'ordine {order.NumeroOrdine}.");
                if (block.StatoBlocco != "B")
                    throw new ApiError(400, $"Il blocco {block.TipoBlocco} dell'ordine {order.NumeroOrdine} è già sbloccato.");
                if (!CanUnlock(call.User, block))
                    throw new ApiError(400, UnlockMessage(call, block));
                if (req.Nota != null && req.Nota.Length > 50)
                    throw new ApiError(400, "La nota di sblocco può avere al massimo 50 caratteri.");
                block.StatoBlocco = "S";
                block.DataSblocco = DateConverter.Now();
                block.UtenteSblocco = call.User.Username;
                block.NoteBlocco = req.Nota;
                // The last lock removed: the order is taken.
                if (order.StatoOrdine == "S" && order.Blocchi.All(b => b.StatoBlocco != "B"))
                    order.StatoOrdine = "A";
                return null;
            });

            store.Api(app, "Order.RecuperaSitContCliente", true, call =>
            {
                var customer = call.Store.VisibleCustomer(call.User, call.Read<CodiceClienteIn>().CodiceCliente);
                var exposure = call.Store.Exposure(customer);
                return new
                {
                    ImportoFido = customer.Fido,
                    customer.ScadenzaFido,
                    customer.ImportoAssCredito,
                    customer.ScadenzaAssCredito,
                    SituazioneContabile = exposure.Totale,
                    DocumentiEmessi = exposure.Documenti,
                    OrdiniAcquisiti = exposure.Ordini,
                    ConsegneDaFatturare = exposure.Consegne,
                    FidoResiduo = exposure.FidoResiduo
                };
            });

            store.Api(app, "Order.RecuperaOrdiniDaValutare", true, call =>
            {
                var req = call.Read<DaValutareIn>();
                if (Has(req.CodiceCliente))
                    call.Store.VisibleCustomer(call.User, req.CodiceCliente);
                DateTime? dal = DateConverter.FromRequest(req.DataOrdineDal, "DataOrdineDal");
                DateTime? al = DateConverter.FromRequest(req.DataOrdineAl, "DataOrdineAl");
                var list = VisibleOrders(call)
                    .Where(o => (o.StatoOrdine == "C" || o.StatoOrdine == "F") && o.Valutazione == null)
                    .Where(o => !Has(req.CodiceCliente) || Same(o.CodiceCliente, req.CodiceCliente))
                    .Where(o => dal == null || o.DataOrdine.Date >= dal.Value.Date)
                    .Where(o => al == null || o.DataOrdine.Date <= al.Value.Date)
                    .OrderByDescending(o => o.DataOrdine)
                    .Select(o => new
                    {
                        o.NumeroOrdine,
                        RagioneSocialeCliente = call.Store.Customer(o.CodiceCliente)?.RagioneSociale,
                        o.CodiceCliente,
                        o.DataOrdine,
                        Importo = Store.OrderAmount(o)
                    })
                    .ToList();
                return new { Data = list, Total = list.Count };
            });

            store.Api(app, "Order.InviaValutazione", true, call =>
            {
                var req = call.Read<ValutazioneIn>();
                var order = Has(req.NumeroOrdine) ? VisibleOrders(call).FirstOrDefault(o => o.NumeroOrdine == OrderNumber(req.NumeroOrdine)) : null;
                if (order == null)
                    throw new ApiError(400, $"Ordine '{req.NumeroOrdine}' non trovato.");
                if (order.StatoOrdine != "C" && order.StatoOrdine != "F")
                    throw new ApiError(400, $"L'ordine {order.NumeroOrdine} non è ancora stato consegnato.");
                if (order.Valutazione != null)
                    throw new ApiError(400, $"L'ordine {order.NumeroOrdine} è già stato valutato.");
                if (req.Valutazione < 1 || req.Valutazione > 5)
                    throw new ApiError(400, "Valutazione non valida: scegli un valore da 1 a 5.");
                order.Valutazione = req.Valutazione;
                order.ValutatoDa = call.User.Username;
                return null;
            });
        }

        private static IEnumerable<Order> VisibleOrders(Call call)
        {
            var codes = call.Store.VisibleCustomers(call.User).Select(c => c.CodiceCliente).ToHashSet();
            return call.Data.Ordini.Where(o => codes.Contains(o.CodiceCliente));
        }

        private static Product Product(Call call, string code)
        {
            return call.Data.Prodotti.FirstOrDefault(p => Same(p.Codice, code))
                ?? throw new ApiError(400, Has(code) ? $"Prodotto '{code}' non valido." : "Prodotto obbligatorio.");
        }

        private static DateTime DeliveryDate(string text)
        {
            DateTime date = DateConverter.FromRequest(text, "DataOrdine") ?? throw new ApiError(400, "Data di consegna obbligatoria.");
            if (date.Date < DateTime.Today)
                throw new ApiError(400, "La data di consegna non può essere nel passato.");
            return date;
        }

        private static object CreaPreOrdine(Call call)
        {
            var req = call.Read<PreOrdineIn>();
            var customer = call.Store.VisibleCustomer(call.User, req.CodiceCliente);
            if (!customer.AbilitaConsegna)
                throw new ApiError(400, $"Il cliente {customer.CodiceCliente} non è abilitato alle consegne.");
            var destination = customer.Destinazioni.FirstOrDefault(d => Same(d.Codice, req.CodiceDestinazione))
                ?? throw new ApiError(400, Has(req.CodiceDestinazione) ? $"Destinazione '{req.CodiceDestinazione}' non trovata per il cliente." : "Destinazione obbligatoria.");
            DateTime date = DeliveryDate(req.DataOrdine);
            string depot = null;
            if (Has(req.Deposito))
                depot = call.Data.Depositi.FirstOrDefault(d => Same(d.Codice, req.Deposito))?.Codice ?? throw new ApiError(400, $"Deposito '{req.Deposito}' non valido.");
            var product = Product(call, req.CodiceProdotto);
            if (depot != null && !product.Depositi.Contains(depot))
                throw new ApiError(400, $"Il prodotto {product.Codice} non è disponibile nel deposito {depot}.");
            if (product.DisponibileDal.HasValue && product.DisponibileDal.Value.Date > date.Date)
                throw new ApiError(400, $"Il prodotto {product.Codice} è disponibile dal {product.DisponibileDal.Value:dd/MM/yyyy}.");
            if (req.Quantita <= 0)
                throw new ApiError(400, "La quantità deve essere maggiore di zero.");
            var slots = call.Data.FasceOrarie.Where(s => depot != null && s.Deposito == depot && (s.SoloClienti == null || s.SoloClienti.Contains(customer.CodiceCliente))).ToList();
            if (slots.Count > 0 && !Has(req.OrarioConsegna))
                throw new ApiError(400, "La fascia oraria di consegna è obbligatoria.");
            if (Has(req.OrarioConsegna) && !slots.Any(s => Same(s.Codice, req.OrarioConsegna)))
                throw new ApiError(400, $"Fascia oraria '{req.OrarioConsegna}' non valida.");

            // Price list "PLT": the price is agreed on each order; otherwise it is the list price.
            decimal price = product.PrezzoListino;
            if (customer.Listino == "PLT")
            {
                if (req.Prezzo <= 0)
                    throw new ApiError(400, "Il prezzo è obbligatorio per i clienti con listino PLT.");
                price = req.Prezzo;
            }
            decimal amount = price * req.Quantita;

            var blocks = new List<Block>();
            Block NewBlock(string type)
            {
                var kind = call.Data.TipiBlocco.FirstOrDefault(t => t.TipoBlocco == type);
                var block = new Block
                {
                    TipoBlocco = type, ProgressivoBlocco = blocks.Count + 1, StatoBlocco = "B",
                    LivelloBlocco = kind?.LivelloBlocco ?? -1, GruppoSblocco = kind?.GruppoSblocco, GiorniDilazione = customer.GiorniDilazione
                };
                blocks.Add(block);
                return block;
            }
            var exposure = call.Store.Exposure(customer);
            bool fidoExpired = customer.ScadenzaFido.HasValue && customer.ScadenzaFido.Value.Date < DateTime.Today;
            if (fidoExpired || exposure.FidoResiduo < amount)
            {
                var b = NewBlock("001");
                b.TipoBloccoFido = fidoExpired ? "SC" : "FI";
                b.ImportoFidoDisponibile = fidoExpired ? 0 : exposure.FidoResiduo;
                b.ImportoSaldoCliente = exposure.Totale;
                b.ImportoPrezzoOrdine = amount;
            }
            if (customer.Insoluti > 0)
                NewBlock("002").ImportoSaldoCliente = customer.Insoluti;
            int lateDays = call.Data.Fatture
                .Where(f => f.CodiceCliente == customer.CodiceCliente && Store.InvoiceState(f) == 2)
                .Select(f => (DateTime.Today - f.DataScadenza.Date).Days)
                .DefaultIfEmpty(0).Max();
            if (lateDays > customer.GiorniDilazione)
                NewBlock("003").GiorniRitardoPagamento = lateDays;
            if (price < product.PrezzoMinimo)
            {
                var b = NewBlock("004");
                b.ImportoPrezzoOrdine = price;
                b.ImportoPrezzoMinimo = product.PrezzoMinimo;
                b.ImportoPrezzoRiferimento = product.PrezzoListino;
                var prices = call.Data.Ordini.SelectMany(o => o.Righe).Where(r => r.CodiceProdotto == product.Codice).Select(r => r.Prezzo).ToList();
                b.ImportoPrezzoMedio = prices.Count > 0 ? Math.Round(prices.Average(), 2) : null;
                b.Delta = price - product.PrezzoMinimo;
            }

            long last = call.Data.Ordini.Select(o => long.TryParse(o.NumeroOrdine, out var n) ? n : 0).DefaultIfEmpty(0).Max();
            var order = new Order
            {
                NumeroOrdine = (last + 1).ToString("D10"),
                DataOrdine = date,
                // A customer with a pre-order already sent (the pre-orders carry their sender) gets "S".
                StatoOrdine = call.Data.Ordini.Any(o => o.Utente != null && o.CodiceCliente == customer.CodiceCliente) ? "S" : "A",
                CodiceCliente = customer.CodiceCliente,
                CodiceDestinazione = destination.Codice,
                CodiceDeposito = depot,
                OrarioConsegna = Has(req.OrarioConsegna) ? req.OrarioConsegna.Trim() : null,
                Nota = req.Nota,
                NotaSblocco = req.NotaSblocco,
                Righe = { new OrderLine { CodiceProdotto = product.Codice, Quantita = req.Quantita, Prezzo = price } },
                Blocchi = blocks,
                Utente = call.User.Username
            };
            call.Data.Ordini.Add(order);
            return new { CodiceOrdine = order.NumeroOrdine, Esito = blocks.Count > 0 ? 1 : 0, order.StatoOrdine };
        }

        private static bool CanUnlock(User user, Block block) => block.StatoBlocco == "B" && user.GruppiSblocco.Contains(block.GruppoSblocco ?? "");

        private static string UnlockMessage(Call call, Block block)
        {
            if (Has(block.Messaggio))
                return block.Messaggio;
            return call.Data.GruppiSblocco.FirstOrDefault(g => g.Codice == block.GruppoSblocco)?.Messaggio ?? "Non sei abilitato a sbloccare questo blocco.";
        }

        /// <summary>An order as the order-tracking module reads it.</summary>
        private static object OrderOut(Store store, Order o)
        {
            var customer = store.Customer(o.CodiceCliente);
            var destination = customer?.Destinazioni.FirstOrDefault(d => d.Codice == o.CodiceDestinazione);
            var invoice = o.Fattura == null ? null : store.Data.Fatture.FirstOrDefault(f => f.DocumentCode == o.Fattura);
            return new
            {
                o.NumeroOrdine,
                o.StatoOrdine,
                o.DataOrdine,
                o.CodiceCliente,
                RagioneSocialeCliente = customer?.RagioneSociale,
                IndirizzoCliente = customer?.Indirizzo,
                CapCliente = customer?.Cap,
                LocalitaCliente = customer?.Localita,
                ProvinciaCliente = customer?.Provincia,
                o.CodiceDestinazione,
                RagioneSocialeDestinazione = destination?.RagioneSociale,
                IndirizzoDestinazione = destination?.Indirizzo,
                CapDestinazione = destination?.Cap,
                LocalitaDestinazione = destination?.Localita,
                ProvinciaDestinazione = destination?.Provincia,
                o.CodiceDeposito,
                DescrizioneDeposito = store.Data.Depositi.FirstOrDefault(d => d.Codice == o.CodiceDeposito)?.Descrizione,
                o.OrarioConsegna,
                o.Nota,
                Importo = Store.OrderAmount(o),
                Fattura = invoice == null ? null : DocumentsApi.InvoiceOut(store, invoice),
                ListaProdottiQuantita = o.Righe.Select(r => new
                {
                    r.CodiceProdotto,
                    DescrizioneProdotto = store.Data.Prodotti.FirstOrDefault(p => p.Codice == r.CodiceProdotto)?.DescrizioneCommerciale,
                    r.Quantita,
                    r.Prezzo
                }).ToList()
            };
        }

        /// <summary>A locked order as the unlock module reads it; AbilitazioneSblocco is for the calling user.</summary>
        private static object LockedOrderOut(Call call, Order o)
        {
            var store = call.Store;
            var customer = store.Customer(o.CodiceCliente);
            var destination = customer?.Destinazioni.FirstOrDefault(d => d.Codice == o.CodiceDestinazione);
            var agency = store.Data.Agenzie.FirstOrDefault(a => a.CodiceAgenzia == customer?.CodiceAgenzia);
            return new
            {
                o.NumeroOrdine,
                o.DataOrdine,
                CodiceAgenzia = customer?.CodiceAgenzia,
                DescrizioneAgenzia = agency?.RagioneSocialeAgenzia,
                CodiceDeposito = o.CodiceDeposito,
                DescrizioneDeposito = store.Data.Depositi.FirstOrDefault(d => d.Codice == o.CodiceDeposito)?.Descrizione,
                o.CodiceCliente,
                RagioneSocialeCliente = customer?.RagioneSociale,
                CapCliente = customer?.Cap,
                IndirizzoCliente = customer?.Indirizzo,
                LocalitaCliente = customer?.Localita,
                ProvinciaCliente = customer?.Provincia,
                o.CodiceDestinazione,
                RagioneSocialeDestinazione = destination?.RagioneSociale,
                CapDestinazione = destination?.Cap,
                IndirizzoDestinazione = destination?.Indirizzo,
                LocalitaDestinazione = destination?.Localita,
                ProvinciaDestinazione = destination?.Provincia,
                FlagCreditoAssicurato = customer?.FlagCreditoAssicurato,
                ListaBlocchi = o.Blocchi.OrderBy(b => b.ProgressivoBlocco).Select(b =>
                {
                    bool can = CanUnlock(call.User, b);
                    return new
                    {
                        b.LivelloBlocco,
                        b.TipoBlocco,
                        b.ProgressivoBlocco,
                        b.StatoBlocco,
                        b.DataSblocco,
                        b.NoteBlocco,
                        b.UtenteSblocco,
                        b.GiorniDilazione,
                        b.GiorniRitardoPagamento,
                        b.ImportoPrezzoOrdine,
                        b.ImportoPrezzoMinimo,
                        b.ImportoPrezzoRiferimento,
                        b.ImportoPrezzoMedio,
                        b.Delta,
                        b.ImportoFidoDisponibile,
                        b.ImportoSaldoCliente,
                        b.TipoBloccoFido,
                        b.GruppoSblocco,
                        AbilitazioneSblocco = can ? "S" : "N",
                        Messaggio = can || b.StatoBlocco != "B" ? null : UnlockMessage(call, b)
                    };
                }).ToList()
            };
        }
    }
}
