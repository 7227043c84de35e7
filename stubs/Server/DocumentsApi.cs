// Server stand-in: documents and invoices services (Docs.*, Fatture.*).
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public static class DocumentsApi
    {
        private static readonly CultureInfo It = CultureInfo.GetCultureInfo("it-IT");

        public class SortIn
        {
            public string Field { get; set; }
            public string Dir { get; set; }
        }

        public class FilterIn
        {
            public string Field { get; set; }
            public string Operator { get; set; }
            public JsonElement? Value { get; set; }
            public string Logic { get; set; }
            public List<FilterIn> filters { get; set; }
        }

        public class ListaDocumentiIn
        {
            public int Skip { get; set; }
            public int Take { get; set; } = 99999;
            public int Page { get; set; }
            public int PageSize { get; set; }
            public List<SortIn> Sort { get; set; }
            public FilterIn Filter { get; set; }
        }

        public class DocumentCodeIn
        {
            public string DocumentCode { get; set; }
        }

        public class CodiceClienteIn
        {
            public string CodiceCliente { get; set; }
        }

        public class ReclamoIn
        {
            public string Oggetto { get; set; }
            public string Testo { get; set; }
        }

        public class ListaFattureIn
        {
            public string CodiceCliente { get; set; }
            public int? Stato { get; set; }
            public string DataInizio { get; set; }
            public string DataFine { get; set; }
            public string NumeroDocumentoDal { get; set; }
            public string NumeroDocumentoAl { get; set; }
        }

        public class FatturaDataIn
        {
            public string DocumentEnteEmittente { get; set; }
            public string DocumentYear { get; set; }
            public string DocumentCode { get; set; }
        }

        public class StatoWebIn
        {
            public bool ServizioAttivo { get; set; }
        }

        public static void Map(WebApplication app, Store store)
        {
            store.Api(app, "Docs.GetListaDocumenti", true, call =>
            {
                var req = call.Read<ListaDocumentiIn>();
                var docs = call.Data.Documenti.Where(d => d.InElenco && Allowed(d, call.User))
                    .Select(d => new DocumentoOut
                    {
                        Code = d.Code, Titolo = d.Titolo, Descrizione = d.Descrizione,
                        Dimensione = new FileInfo(call.Store.FilePath(d.File)).Length,
                        DataCreazione = d.DataCreazione
                    });
                if (req.Filter != null)
                    docs = docs.Where(d => Matches(d, req.Filter));
                IOrderedEnumerable<DocumentoOut> sorted = null;
                foreach (var sort in req.Sort ?? new List<SortIn>())
                {
                    var prop = Property(sort.Field);
                    bool desc = string.Equals(sort.Dir, "desc", StringComparison.OrdinalIgnoreCase);
                    Func<DocumentoOut, object> key = d => prop.GetValue(d);
                    sorted = sorted == null
                        ? (desc ? docs.OrderByDescending(key) : docs.OrderBy(key))
                        : (desc ? sorted.ThenByDescending(key) : sorted.ThenBy(key));
                }
                var all = (sorted ?? docs.OrderByDescending(d => d.DataCreazione)).ToList();
                int skip = req.PageSize > 0 ? Math.Max(0, req.Page - 1) * req.PageSize : Math.Max(0, req.Skip);
                int take = req.PageSize > 0 ? req.PageSize : (req.Take > 0 ? req.Take : int.MaxValue);
                return new { Data = all.Skip(skip).Take(take).ToList(), Total = all.Count };
            });

            store.Api(app, "Docs.GetDocumentoData", false, call =>
            {
                var req = call.Read<DocumentCodeIn>();
                var doc = call.Data.Documenti.FirstOrDefault(d => string.Equals(d.Code, req.DocumentCode?.Trim(), StringComparison.OrdinalIgnoreCase));
                if (doc != null && !doc.Pubblico && call.User == null)
                    throw new ApiError(401, "Sessione non valida o scaduta: accedi di nuovo.");
                if (doc == null || (!doc.Pubblico && !Allowed(doc, call.User)))
                    throw new ApiError(400, $"Documento '{req.DocumentCode}' non trovato.");
                return File(Path.GetFileName(doc.File), System.IO.File.ReadAllBytes(call.Store.FilePath(doc.File)));
            });

            store.Api(app, "Docs.GetEstrattoContoData", true, call =>
            {
                var customer = call.Store.VisibleCustomer(call.User, call.Read<CodiceClienteIn>().CodiceCliente);
                var invoices = call.Data.Fatture.Where(f => f.CodiceCliente == customer.CodiceCliente).OrderBy(f => f.Data).ToList();
                var exposure = call.Store.Exposure(customer);
                var lines = new List<string>
                {
                    $"Cliente: {customer.CodiceCliente} - {customer.RagioneSociale}",
                    $"{customer.Indirizzo}, {customer.Cap} {customer.Localita} ({customer.Provincia})",
                    $"Situazione al {DateTime.Today.ToString("dd/MM/yyyy", It)}",
                    "",
                    "Numero       Data        Scadenza    Importo      Da saldare   Stato"
                };
                foreach (var f in invoices)
                    lines.Add($"{f.Numero}   {f.Data.ToString("dd/MM/yyyy", It)}  {f.DataScadenza.ToString("dd/MM/yyyy", It)}  {Money(f.Importo),11}  {Money(f.ImportoDaSaldare),11}   {StateName(Store.InvoiceState(f))}");
                if (invoices.Count == 0)
                    lines.Add("Nessun documento.");
                lines.Add("");
                lines.Add($"Totale da saldare: {Money(exposure.Documenti)} EUR");
                lines.Add($"Fido: {Money(customer.Fido)} EUR - residuo: {Money(exposure.FidoResiduo)} EUR");
                var pdf = Pdf.Text("Estratto conto", lines);
                return File($"EstrattoConto_{customer.CodiceCliente}_{DateTime.Today:yyyyMMdd}.pdf", pdf);
            });

            store.Api(app, "Docs.InviaReclamo", true, call =>
            {
                var req = call.Read<ReclamoIn>();
                if (string.IsNullOrWhiteSpace(req.Oggetto))
                    throw new ApiError(400, "L'oggetto della richiesta è obbligatorio.");
                if (string.IsNullOrWhiteSpace(req.Testo))
                    throw new ApiError(400, "Il testo della richiesta è obbligatorio.");
                call.Data.Reclami.Add(new JsonObject
                {
                    ["Utente"] = call.User.Username, ["Oggetto"] = req.Oggetto.Trim(), ["Testo"] = req.Testo.Trim(),
                    ["Data"] = DateConverter.Now().ToString("s")
                });
                return null;
            });

            store.Api(app, "Fatture.GetListaFatture", true, call =>
            {
                var req = call.Read<ListaFattureIn>();
                var customer = call.Store.VisibleCustomer(call.User, req.CodiceCliente);
                DateTime? from = DateConverter.FromRequest(req.DataInizio, "DataInizio");
                DateTime? to = DateConverter.FromRequest(req.DataFine, "DataFine");
                string numFrom = string.IsNullOrWhiteSpace(req.NumeroDocumentoDal) ? null : req.NumeroDocumentoDal.Trim().PadLeft(10, '0');
                string numTo = string.IsNullOrWhiteSpace(req.NumeroDocumentoAl) ? null : req.NumeroDocumentoAl.Trim().PadLeft(10, '0');
                var list = call.Data.Fatture
                    .Where(f => f.CodiceCliente == customer.CodiceCliente)
                    .Where(f => from == null || f.Data.Date >= from.Value.Date)
                    .Where(f => to == null || f.Data.Date <= to.Value.Date)
                    .Where(f => numFrom == null || string.CompareOrdinal(f.Numero.PadLeft(10, '0'), numFrom) >= 0)
                    .Where(f => numTo == null || string.CompareOrdinal(f.Numero.PadLeft(10, '0'), numTo) <= 0)
                    // Stato: 0 unpaid, 1 paid, 2 overdue; null (what the app sends) means every state.
                    .Where(f => req.Stato == null || Store.InvoiceState(f) == req.Stato)
                    .OrderByDescending(f => f.Data)
                    .Select(f => InvoiceOut(call.Store, f))
                    .ToList();
                return new { Data = list, Total = list.Count };
            });

            store.Api(app, "Fatture.GetFatturaData", true, call =>
            {
                var req = call.Read<FatturaDataIn>();
                var visible = call.Store.VisibleCustomers(call.User).Select(c => c.CodiceCliente).ToHashSet();
                var invoice = call.Data.Fatture.FirstOrDefault(f => visible.Contains(f.CodiceCliente)
                    && string.Equals(f.DocumentCode, req.DocumentCode?.Trim(), StringComparison.OrdinalIgnoreCase)
                    && (string.IsNullOrWhiteSpace(req.DocumentYear) || f.DocumentAnno == req.DocumentYear.Trim())
                    && (string.IsNullOrWhiteSpace(req.DocumentEnteEmittente) || string.Equals(f.DocumentEnteEmittente, req.DocumentEnteEmittente.Trim(), StringComparison.OrdinalIgnoreCase)));
                if (invoice == null)
                    throw new ApiError(400, $"Fattura '{req.DocumentCode}' non trovata.");
                return File($"Fattura_{invoice.DocumentAnno}_{invoice.Numero}.pdf", InvoicePdf(call.Store, invoice));
            });

            store.Api(app, "Fatture.GetStatoWebFattura", true, call =>
                new { ServizioAttivo = OwnCustomer(call).FatturaWebAttiva });

            store.Api(app, "Fatture.SetStatoWebFattura", true, call =>
            {
                var customer = OwnCustomer(call);
                customer.FatturaWebAttiva = call.Read<StatoWebIn>().ServizioAttivo;
                return null;
            });
        }

        public class DocumentoOut
        {
            public string Code { get; set; }
            public string Titolo { get; set; }
            public string Descrizione { get; set; }
            public long Dimensione { get; set; }
            public DateTime DataCreazione { get; set; }
        }

        /// <summary>An invoice as the app's Fattura class reads it.</summary>
        public static object InvoiceOut(Store store, Invoice f) => new
        {
            f.CodiceCliente,
            RagioneSocialeCliente = store.Customer(f.CodiceCliente)?.RagioneSociale,
            f.DocumentCode,
            f.DocumentAnno,
            f.DocumentEnteEmittente,
            f.Numero,
            StatoOrdine = store.Data.Ordini.FirstOrDefault(o => o.Fattura == f.DocumentCode)?.StatoOrdine,
            f.Data,
            f.DataScadenza,
            f.Importo,
            f.ImportoDaSaldare,
            Stato = Store.InvoiceState(f)
        };

        private static object File(string name, byte[] bytes) => new { BlobData = Convert.ToBase64String(bytes), FileName = name, TypeName = "application/pdf" };

        private static bool Allowed(Document doc, User user) => user != null && (doc.Ruoli.Count == 0 || doc.Ruoli.Contains(user.Ruolo));

        private static Customer OwnCustomer(Call call)
        {
            if (call.User.Ruolo != "cliente")
                throw new ApiError(400, "Il servizio di fattura online è riservato ai clienti.");
            return call.Store.Customer(call.User.CodiceCliente) ?? throw new ApiError(400, "Cliente non trovato.");
        }

        private static string Money(decimal value) => value.ToString("N2", It);

        private static string StateName(int state) => state switch { 1 => "Pagata", 2 => "Scaduta", _ => "Da pagare" };

        private static byte[] InvoicePdf(Store store, Invoice f)
        {
            var customer = store.Customer(f.CodiceCliente);
            var lines = new List<string>
            {
                $"Documento {f.DocumentCode} - ente emittente {f.DocumentEnteEmittente}",
                $"Data {f.Data.ToString("dd/MM/yyyy", It)} - scadenza {f.DataScadenza.ToString("dd/MM/yyyy", It)}",
                "",
                $"Cliente: {f.CodiceCliente} - {customer?.RagioneSociale}",
                $"P. IVA {customer?.PartitaIva} - {customer?.Indirizzo}, {customer?.Cap} {customer?.Localita} ({customer?.Provincia})",
                ""
            };
            foreach (var order in store.Data.Ordini.Where(o => o.Fattura == f.DocumentCode))
            {
                lines.Add($"Ordine {order.NumeroOrdine} del {order.DataOrdine.ToString("dd/MM/yyyy", It)}");
                foreach (var r in order.Righe)
                {
                    var product = store.Data.Prodotti.FirstOrDefault(p => p.Codice == r.CodiceProdotto);
                    lines.Add($"   {r.CodiceProdotto} {product?.DescrizioneCommerciale}: {r.Quantita.ToString("0.##", It)} x {Money(r.Prezzo)} = {Money(r.Quantita * r.Prezzo)} EUR");
                }
            }
            lines.Add("");
            lines.Add($"Totale documento: {Money(f.Importo)} EUR");
            lines.Add($"Da saldare: {Money(f.ImportoDaSaldare)} EUR - {StateName(Store.InvoiceState(f))}");
            return Pdf.Text($"Fattura n. {f.Numero} del {f.Data.ToString("dd/MM/yyyy", It)}", lines);
        }

        private static PropertyInfo Property(string field)
        {
            var prop = typeof(DocumentoOut).GetProperty(field ?? "", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (prop == null)
                throw new ApiError(400, $"Campo '{field}' non valido.");
            return prop;
        }

        /// <summary>Kendo-style filter: a leaf compares one field, a group combines its filters with Logic.</summary>
        private static bool Matches(DocumentoOut doc, FilterIn filter)
        {
            if (filter.filters != null && filter.filters.Count > 0)
            {
                bool any = string.Equals(filter.Logic, "or", StringComparison.OrdinalIgnoreCase);
                return any ? filter.filters.Any(f => Matches(doc, f)) : filter.filters.All(f => Matches(doc, f));
            }
            if (string.IsNullOrWhiteSpace(filter.Field))
                return true;
            object value = Property(filter.Field).GetValue(doc);
            string text = value is DateTime dt ? dt.ToString("s") : Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
            string wanted = filter.Value is JsonElement e ? (e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText()) : "";
            switch ((filter.Operator ?? "eq").ToLowerInvariant())
            {
                case "eq": return string.Equals(text, wanted, StringComparison.OrdinalIgnoreCase);
                case "neq": return !string.Equals(text, wanted, StringComparison.OrdinalIgnoreCase);
                case "contains": return text.Contains(wanted, StringComparison.OrdinalIgnoreCase);
                case "doesnotcontain": return !text.Contains(wanted, StringComparison.OrdinalIgnoreCase);
                case "startswith": return text.StartsWith(wanted, StringComparison.OrdinalIgnoreCase);
                case "endswith": return text.EndsWith(wanted, StringComparison.OrdinalIgnoreCase);
                default: throw new ApiError(400, $"Operatore di filtro '{filter.Operator}' non gestito.");
            }
        }
    }
}
