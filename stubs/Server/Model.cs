// Server stand-in: the data it keeps (loaded from data.json, then changed in memory by the calls).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace ServerStandIn
{
    public class PasswordRules
    {
        public int ExpireDays { get; set; }
        public int Lastdifferent { get; set; }
        public bool LowerCaseMandatory { get; set; }
        public int MaxLength { get; set; }
        public int MinLength { get; set; }
        public bool NumberMandatory { get; set; }
        public bool SpecialCharMandatory { get; set; }
        public bool UpperCaseMandatory { get; set; }
    }

    public class MenuTile
    {
        public string ItemUrl { get; set; }
        public string Description { get; set; }
        public string IconName { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class User
    {
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>"cliente", "agente" or "ufficio".</summary>
        public string Ruolo { get; set; }
        public string Menu { get; set; }
        public string CodiceCliente { get; set; }
        public string CodiceAgente { get; set; }
        public string NomeUtente { get; set; }
        public string Email { get; set; }
        public string Telefono { get; set; }
        public bool Privacy1 { get; set; }
        public bool Privacy2 { get; set; }
        public bool Privacy3 { get; set; }
        public DateTime? PasswordScadenza { get; set; }
        public List<string> PasswordPrecedenti { get; set; } = new();
        public List<string> GruppiSblocco { get; set; } = new();
        public JsonObject Settings { get; set; }
    }

    public class Agent
    {
        public string CodiceAgente { get; set; }
        public string RagioneSociale { get; set; }
    }

    public class Agency
    {
        public string CodiceAgenzia { get; set; }
        public string RagioneSocialeAgenzia { get; set; }
        public string IndirizzoAgenzia { get; set; }
        public string LocalitaAgenzia { get; set; }
        public string ProvinciaAgenzia { get; set; }
        public string CapAgenzia { get; set; }
        public string TelefonoAgenzia { get; set; }
        public string EmailAgenzia { get; set; }
        public double LatitudineAgenzia { get; set; }
        public double LongitudineAgenzia { get; set; }
    }

    public class Destination
    {
        public string Codice { get; set; }
        public string RagioneSociale { get; set; }
        public string Indirizzo { get; set; }
        public string Cap { get; set; }
        public string Localita { get; set; }
        public string Provincia { get; set; }
    }

    public class Customer
    {
        public string CodiceCliente { get; set; }
        public string RagioneSociale { get; set; }
        public string PartitaIva { get; set; }
        public string Indirizzo { get; set; }
        public string Cap { get; set; }
        public string Localita { get; set; }
        public string Provincia { get; set; }
        public string Listino { get; set; }
        public bool AbilitaConsegna { get; set; }
        public string CodiceAgente { get; set; }
        public string CodiceAgenzia { get; set; }
        public string FlagCreditoAssicurato { get; set; }
        public decimal Fido { get; set; }
        public DateTime? ScadenzaFido { get; set; }
        public decimal ImportoAssCredito { get; set; }
        public DateTime? ScadenzaAssCredito { get; set; }
        public decimal Insoluti { get; set; }
        public int GiorniDilazione { get; set; }
        public bool FatturaWebAttiva { get; set; }
        public string Email { get; set; }
        public List<Destination> Destinazioni { get; set; } = new();
    }

    public class CodeDescription
    {
        public string Codice { get; set; }
        public string Descrizione { get; set; }
    }

    public class Product
    {
        public string Codice { get; set; }
        public string DescrizioneCommerciale { get; set; }
        public decimal PrezzoListino { get; set; }
        public decimal PrezzoMinimo { get; set; }
        public List<string> Depositi { get; set; } = new();
        public DateTime? DisponibileDal { get; set; }
    }

    public class TimeSlot
    {
        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public string Deposito { get; set; }
        /// <summary>When set, only these customers may choose the slot.</summary>
        public List<string> SoloClienti { get; set; }
    }

    public class BlockType
    {
        public string TipoBlocco { get; set; }
        public string Descrizione { get; set; }
        public string GruppoSblocco { get; set; }
        public int LivelloBlocco { get; set; }
    }

    public class UnlockGroup
    {
        public string Codice { get; set; }
        public string Messaggio { get; set; }
    }

    public class Invoice
    {
        public string CodiceCliente { get; set; }
        public string DocumentCode { get; set; }
        public string DocumentAnno { get; set; }
        public string DocumentEnteEmittente { get; set; }
        public string Numero { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataScadenza { get; set; }
        public decimal Importo { get; set; }
        public decimal ImportoDaSaldare { get; set; }
    }

    public class Document
    {
        public string Code { get; set; }
        public string Titolo { get; set; }
        public string Descrizione { get; set; }
        public string File { get; set; }
        public DateTime DataCreazione { get; set; }
        /// <summary>Listed by Docs.GetListaDocumenti (the terms documents are only fetched by code).</summary>
        public bool InElenco { get; set; }
        /// <summary>Roles that may see it; empty: every signed-in user.</summary>
        public List<string> Ruoli { get; set; } = new();
        /// <summary>Downloadable without signing in (the registration page).</summary>
        public bool Pubblico { get; set; }
    }

    public class OrderLine
    {
        public string CodiceProdotto { get; set; }
        public decimal Quantita { get; set; }
        public decimal Prezzo { get; set; }
    }

    public class Block
    {
        public string TipoBlocco { get; set; }
        public int ProgressivoBlocco { get; set; }
        public int LivelloBlocco { get; set; } = -1;
        /// <summary>"B" locked, "S" unlocked by a user, "A" unlocked automatically.</summary>
        public string StatoBlocco { get; set; }
        public DateTime? DataSblocco { get; set; }
        public string NoteBlocco { get; set; }
        public string UtenteSblocco { get; set; }
        public int GiorniDilazione { get; set; }
        public int GiorniRitardoPagamento { get; set; }
        public decimal ImportoPrezzoOrdine { get; set; }
        public decimal ImportoPrezzoMinimo { get; set; }
        public decimal ImportoPrezzoRiferimento { get; set; }
        public decimal? ImportoPrezzoMedio { get; set; }
        public decimal? Delta { get; set; }
        public decimal ImportoFidoDisponibile { get; set; }
        public decimal ImportoSaldoCliente { get; set; }
        public string TipoBloccoFido { get; set; }
        public string GruppoSblocco { get; set; }
        /// <summary>Shown to a user who may not unlock it; blank: the group's message.</summary>
        public string Messaggio { get; set; }
    }

    public class Order
    {
        public string NumeroOrdine { get; set; }
        public DateTime DataOrdine { get; set; }
        /// <summary>"A" taken, "S" suspended (locked), "C" delivered, "F" invoiced.</summary>
        public string StatoOrdine { get; set; }
        public string CodiceCliente { get; set; }
        public string CodiceDestinazione { get; set; }
        public string CodiceDeposito { get; set; }
        public string OrarioConsegna { get; set; }
        public string Nota { get; set; }
        public string NotaSblocco { get; set; }
        /// <summary>DocumentCode of the invoice, once invoiced.</summary>
        public string Fattura { get; set; }
        public List<OrderLine> Righe { get; set; } = new();
        public List<Block> Blocchi { get; set; } = new();
        public int? Valutazione { get; set; }
        public string ValutatoDa { get; set; }
        public string Utente { get; set; }
    }

    public class Message
    {
        public string Uuid { get; set; }
        public string Title { get; set; }
        public string ShortText { get; set; }
        public string Text { get; set; }
        public DateTime DateInsert { get; set; }
        public DateTime? ValidDataTo { get; set; }
        public List<string> Utenti { get; set; } = new();
        public List<string> Ruoli { get; set; } = new();
        public List<string> LettoDa { get; set; } = new();
    }

    public class Quote
    {
        public string CodicePreventivo { get; set; }
        public string Utente { get; set; }
        public string CodiceCliente { get; set; }
        public string CodiceDestinazione { get; set; }
        public string CodiceProdotto { get; set; }
        public DateTime DataOrdine { get; set; }
        public int Quantita { get; set; }
    }

    /// <summary>Everything the server knows; one instance per running server.</summary>
    public class Data
    {
        public PasswordRules RegolePassword { get; set; } = new();
        public int DurataSessioneSecondi { get; set; } = 28800;
        public Dictionary<string, List<MenuTile>> Menu { get; set; } = new();
        public List<User> Utenti { get; set; } = new();
        public List<Agent> Agenti { get; set; } = new();
        public List<Agency> Agenzie { get; set; } = new();
        public List<Customer> Clienti { get; set; } = new();
        public List<CodeDescription> Depositi { get; set; } = new();
        public List<Product> Prodotti { get; set; } = new();
        public List<TimeSlot> FasceOrarie { get; set; } = new();
        public List<BlockType> TipiBlocco { get; set; } = new();
        public List<UnlockGroup> GruppiSblocco { get; set; } = new();
        public List<Invoice> Fatture { get; set; } = new();
        public List<Document> Documenti { get; set; } = new();
        public List<Order> Ordini { get; set; } = new();
        public List<Message> Messaggi { get; set; } = new();
        public List<Quote> Preventivi { get; set; } = new();

        // Written by the calls; not part of data.json.
        [JsonIgnore] public List<JsonNode> Statistiche { get; } = new();
        [JsonIgnore] public Dictionary<string, JsonNode> Dispositivi { get; } = new();
        [JsonIgnore] public Dictionary<string, JsonNode> RegistrazioniPush { get; } = new();
        [JsonIgnore] public List<JsonObject> Reclami { get; } = new();
        [JsonIgnore] public List<JsonObject> RichiesteRegistrazione { get; } = new();
        [JsonIgnore] public List<JsonObject> RichiesteRecuperoPassword { get; } = new();
    }

    /// <summary>
    /// Reads and writes dates as "yyyy-MM-ddTHH:mm:ss" (the form the app sends and parses). On
    /// reading it also takes "today", "today-5", "today+3", each optionally followed by "THH:mm:ss",
    /// so the data keeps its place around the day the server runs.
    /// </summary>
    public class DateConverter : JsonConverter<DateTime>
    {
        public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return Parse(reader.GetString());
        }

        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture));
        }

        public static DateTime Parse(string text)
        {
            text = text.Trim();
            if (text.StartsWith("today", StringComparison.OrdinalIgnoreCase))
            {
                string rest = text.Substring(5);
                TimeSpan time = TimeSpan.Zero;
                int t = rest.IndexOf('T');
                if (t >= 0)
                {
                    time = TimeSpan.Parse(rest.Substring(t + 1), CultureInfo.InvariantCulture);
                    rest = rest.Substring(0, t);
                }
                int days = rest.Length == 0 ? 0 : int.Parse(rest, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
                return DateTime.SpecifyKind(DateTime.Today.AddDays(days).Add(time), DateTimeKind.Unspecified);
            }
            var parsed = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
            return DateTime.SpecifyKind(parsed, DateTimeKind.Unspecified);
        }

        /// <summary>A date the app sent; blank gives null, a malformed one a 400.</summary>
        public static DateTime? FromRequest(string text, string field)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var value))
                return DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
            throw new ApiError(400, $"Data non valida nel campo {field}: '{text}'.");
        }

        /// <summary>Now, to the second, as the app shows it.</summary>
        public static DateTime Now()
        {
            var now = DateTime.Now;
            return DateTime.SpecifyKind(new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond), DateTimeKind.Unspecified);
        }
    }
}
