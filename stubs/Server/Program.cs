// Server stand-in: replaces the app's back-end server (the login form post at /token and the
// /api/<Controller>/<Action> services named in Config.json "Server.WebApi"). Data come from
// data.json; state is kept in memory and changed by the calls that change it. Errors are answered
// as the app reads them: HTTP 400/401 with {"Code":..., "Message":...} ({"error", "error_description"}
// for the login).
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ServerStandIn
{
    public static class ServerHost
    {
        /// <summary>
        /// Starts the server on <paramref name="url"/> with a fresh state read from
        /// <paramref name="dataPath"/> (default: data.json beside this assembly) and returns the
        /// running application.
        /// </summary>
        public static WebApplication Start(string url = "http://127.0.0.1:5080", string dataPath = null)
        {
            string baseDir = Path.GetDirectoryName(typeof(ServerHost).Assembly.Location);
            var store = Store.Load(dataPath ?? Path.Combine(baseDir, "data.json"));

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = baseDir, Args = Array.Empty<string>() });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            builder.Services.AddSingleton(store); // lets a host (the tests) read what the server holds
            var app = builder.Build();

            SessionApi.Map(app, store);
            AnagraficheApi.Map(app, store);
            DocumentsApi.Map(app, store);
            OrdersApi.Map(app, store);

            app.Start();
            return app;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = Environment.GetEnvironmentVariable("SERVER_URL");
            var app = ServerHost.Start(string.IsNullOrWhiteSpace(url) ? "http://127.0.0.1:5080" : url);
            Console.WriteLine("Server listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }
    }

    /// <summary>An error answer: HTTP status with {"Code", "Message"}.</summary>
    public class ApiError : Exception
    {
        public readonly int Status;
        public readonly string Code;

        public ApiError(int status, string message, string code = null) : base(message)
        {
            Status = status;
            Code = code ?? status.ToString();
        }
    }

    /// <summary>One service call: the request body, the signed-in user (if any) and the data.</summary>
    public class Call
    {
        public Store Store;
        public Data Data => Store.Data;
        public HttpContext Http;
        public User User;
        public string Body;

        /// <summary>The JSON body read into <typeparamref name="T"/>; no body reads as "{}".</summary>
        public T Read<T>() where T : new()
        {
            if (string.IsNullOrWhiteSpace(Body))
                return new T();
            try
            {
                return JsonSerializer.Deserialize<T>(Body, Store.Json) ?? new T();
            }
            catch (JsonException e)
            {
                throw new ApiError(400, "Richiesta non valida: " + e.Message);
            }
        }

        public JsonNode ReadNode()
        {
            try
            {
                return string.IsNullOrWhiteSpace(Body) ? new JsonObject() : JsonNode.Parse(Body) ?? new JsonObject();
            }
            catch (JsonException e)
            {
                throw new ApiError(400, "Richiesta non valida: " + e.Message);
            }
        }
    }

    public class Store
    {
        public Data Data;
        public readonly string BaseDir;
        /// <summary>Access token → session.</summary>
        public readonly Dictionary<string, (string Username, DateTime Expires)> Sessions = new();

        public static readonly JsonSerializerOptions Json = new()
        {
            PropertyNameCaseInsensitive = true,
            PropertyNamingPolicy = null,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
            Converters = { new DateConverter() }
        };

        private Store(Data data, string baseDir)
        {
            Data = data;
            BaseDir = baseDir;
        }

        public static Store Load(string path)
        {
            var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(path), Json);
            foreach (var invoice in data.Fatture)
                if (string.IsNullOrWhiteSpace(invoice.DocumentAnno))
                    invoice.DocumentAnno = invoice.Data.Year.ToString();
            return new Store(data, Path.GetDirectoryName(Path.GetFullPath(path)));
        }

        /// <summary>
        /// Maps one service on /api/&lt;Controller&gt;/&lt;Action&gt; for GET and POST. With
        /// <paramref name="needsUser"/> a call without a valid bearer token gets 401. A null result
        /// answers "{}".
        /// </summary>
        public void Api(WebApplication app, string key, bool needsUser, Func<Call, object> handler)
        {
            app.MapMethods("/api/" + key.Replace('.', '/'), new[] { "GET", "POST" }, async (HttpContext http) =>
            {
                string body = await new StreamReader(http.Request.Body).ReadToEndAsync();
                lock (this)
                {
                    try
                    {
                        var call = new Call { Store = this, Http = http, Body = body, User = UserFromToken(http) };
                        if (needsUser && call.User == null)
                            throw new ApiError(401, "Sessione non valida o scaduta: accedi di nuovo.");
                        return Results.Json(handler(call) ?? new JsonObject(), Json);
                    }
                    catch (ApiError e)
                    {
                        return Results.Json(new { Code = e.Code, Message = e.Message }, Json, statusCode: e.Status);
                    }
                }
            });
        }

        /// <summary>A file named in the data (e.g. "docs/x.pdf"): beside data.json, else beside this assembly.</summary>
        public string FilePath(string relative)
        {
            string path = Path.Combine(BaseDir, relative);
            return File.Exists(path) ? path : Path.Combine(Path.GetDirectoryName(typeof(Store).Assembly.Location), relative);
        }

        public User UserFromToken(HttpContext http)
        {
            string header = http.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                return null;
            string token = header.Substring(7).Trim();
            if (!Sessions.TryGetValue(token, out var session))
                return null;
            if (session.Expires < DateTime.Now)
            {
                Sessions.Remove(token);
                return null;
            }
            return FindUser(session.Username);
        }

        public User FindUser(string username)
        {
            if (string.IsNullOrWhiteSpace(username))
                return null;
            return Data.Utenti.FirstOrDefault(u => string.Equals(u.Username, username.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The customers a user may work on: a customer itself, an agent its customers, the office all.</summary>
        public IEnumerable<Customer> VisibleCustomers(User user)
        {
            switch (user.Ruolo)
            {
                case "cliente": return Data.Clienti.Where(c => c.CodiceCliente == user.CodiceCliente);
                case "agente": return Data.Clienti.Where(c => c.CodiceAgente == user.CodiceAgente);
                case "ufficio": return Data.Clienti;
                default: return Enumerable.Empty<Customer>();
            }
        }

        /// <summary>A customer the user may work on, or null (also for a blank code).</summary>
        public Customer FindVisibleCustomer(User user, string code) => string.IsNullOrWhiteSpace(code) ? null
            : VisibleCustomers(user).FirstOrDefault(c => string.Equals(c.CodiceCliente, code.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>A customer the user may work on, or a 400 naming the code.</summary>
        public Customer VisibleCustomer(User user, string code)
        {
            if (string.IsNullOrWhiteSpace(code))
                throw new ApiError(400, "Codice cliente obbligatorio.");
            return FindVisibleCustomer(user, code) ?? throw new ApiError(400, $"Cliente '{code.Trim()}' non trovato.");
        }

        public Customer Customer(string code) => Data.Clienti.FirstOrDefault(c => c.CodiceCliente == code);

        /// <summary>Paid when nothing is left to pay; overdue when the due date is past; else to pay.</summary>
        public static int InvoiceState(Invoice invoice)
        {
            if (invoice.ImportoDaSaldare <= 0) return 1;
            return invoice.DataScadenza.Date < DateTime.Today ? 2 : 0;
        }

        public static decimal OrderAmount(Order order) => order.Righe.Sum(r => r.Quantita * r.Prezzo);

        /// <summary>
        /// The customer's exposure: unpaid invoices, orders taken or locked, deliveries not yet
        /// invoiced; the credit left is the credit line less that.
        /// </summary>
        public (decimal Documenti, decimal Ordini, decimal Consegne, decimal Totale, decimal FidoResiduo) Exposure(Customer customer)
        {
            decimal documenti = Data.Fatture.Where(f => f.CodiceCliente == customer.CodiceCliente).Sum(f => f.ImportoDaSaldare);
            var orders = Data.Ordini.Where(o => o.CodiceCliente == customer.CodiceCliente).ToList();
            decimal ordini = orders.Where(o => o.StatoOrdine == "A" || o.StatoOrdine == "S").Sum(OrderAmount);
            decimal consegne = orders.Where(o => o.StatoOrdine == "C").Sum(OrderAmount);
            decimal totale = documenti + ordini + consegne;
            return (documenti, ordini, consegne, totale, customer.Fido - totale);
        }
    }
}
