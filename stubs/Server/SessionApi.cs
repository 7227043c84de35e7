// Server stand-in: login (/token), session, password, registration, user profile, analytics and
// messages services.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public static class SessionApi
    {
        public class ChangePasswordIn
        {
            public int Id { get; set; }
            public string UserName { get; set; }
            public string OldPassword { get; set; }
            public string NewPassword { get; set; }
        }

        public class CambiaInfoUtenteIn
        {
            public string NewEmail { get; set; }
            public string NewTelefono { get; set; }
            public bool Privacy1 { get; set; }
            public bool Privacy2 { get; set; }
            public bool Privacy3 { get; set; }
            public string Password { get; set; }
        }

        public class InviaRegistrazioneIn
        {
            public string CodiceCliente { get; set; }
            public bool Privacy1 { get; set; }
            public bool Privacy2 { get; set; }
            public bool Privacy3 { get; set; }
        }

        public class InviaRegistrazioneSecondariaIn
        {
            public string CodiceCliente { get; set; }
            public string EmailCliente { get; set; }
            public decimal ImportoUltimaFattura { get; set; }
        }

        public class MessageUuidIn
        {
            public string MessageUUID { get; set; }
        }

        public static void Map(WebApplication app, Store store)
        {
            // Login: form post grant_type=password&username=..&password=..&lng=..&environment=..
            app.MapPost("/token", async (HttpContext http) =>
            {
                var form = http.Request.HasFormContentType ? await http.Request.ReadFormAsync() : null;
                lock (store)
                {
                    return Login(store, form);
                }
            });

            store.Api(app, "Session.Verify", true, call => new { Status = "OK" });

            store.Api(app, "Session.LogOff", true, call =>
            {
                string token = call.Http.Request.Headers.Authorization.ToString().Substring(7).Trim();
                call.Store.Sessions.Remove(token);
                return null;
            });

            store.Api(app, "Authorize.UpdateUserPassword", false, ChangePassword);

            store.Api(app, "Authorize.RecoveryPassword", false, call =>
            {
                var body = call.ReadNode();
                string username = (string)body["username"] ?? (string)body["Username"];
                string email = (string)body["email"] ?? (string)body["Email"];
                User user = call.Store.FindUser(username)
                    ?? (string.IsNullOrWhiteSpace(email) ? null : call.Data.Utenti.FirstOrDefault(u => string.Equals(u.Email, email.Trim(), StringComparison.OrdinalIgnoreCase)));
                if (user == null)
                    throw new ApiError(400, "Utente non trovato: controlla il nome utente.");
                call.Data.RichiesteRecuperoPassword.Add(new JsonObject { ["Username"] = user.Username, ["Email"] = user.Email, ["Data"] = DateConverter.Now().ToString("s") });
                return null;
            });

            store.Api(app, "Authorize.InviaRegistrazione", false, call =>
            {
                var req = call.Read<InviaRegistrazioneIn>();
                Customer customer = RegistrationCustomer(call, req.CodiceCliente);
                if (!req.Privacy1)
                    throw new ApiError(400, "Per registrarti devi accettare l'informativa sulla privacy.");
                // Without an e-mail on file the customer must prove who it is (second step).
                bool secondaria = string.IsNullOrWhiteSpace(customer.Email);
                call.Data.RichiesteRegistrazione.Add(new JsonObject
                {
                    ["CodiceCliente"] = customer.CodiceCliente, ["Privacy1"] = req.Privacy1, ["Privacy2"] = req.Privacy2, ["Privacy3"] = req.Privacy3,
                    ["Stato"] = secondaria ? "DA_VERIFICARE" : "INVIATA", ["Email"] = customer.Email, ["Data"] = DateConverter.Now().ToString("s")
                });
                return new { FlagRegistrazioneSecondaria = secondaria };
            });

            store.Api(app, "Authorize.InviaRegistrazioneSecondaria", false, call =>
            {
                var req = call.Read<InviaRegistrazioneSecondariaIn>();
                Customer customer = RegistrationCustomer(call, req.CodiceCliente);
                if (string.IsNullOrWhiteSpace(req.EmailCliente) || !req.EmailCliente.Contains('@'))
                    throw new ApiError(400, "Indirizzo e-mail non valido.");
                var last = call.Data.Fatture.Where(f => f.CodiceCliente == customer.CodiceCliente).OrderByDescending(f => f.Data).FirstOrDefault();
                bool wrong = last == null || last.Importo != req.ImportoUltimaFattura;
                if (!wrong)
                {
                    customer.Email = req.EmailCliente.Trim();
                    call.Data.RichiesteRegistrazione.Add(new JsonObject
                    {
                        ["CodiceCliente"] = customer.CodiceCliente, ["Stato"] = "INVIATA", ["Email"] = customer.Email, ["Data"] = DateConverter.Now().ToString("s")
                    });
                }
                return new { FlagImportoFatturaErrato = wrong };
            });

            store.Api(app, "Authorize.TraceDeviceAndUserInformation", false, call =>
            {
                var body = call.ReadNode();
                string uuid = (string)body["Device"]?["DeviceUUID"] ?? call.Http.Request.Headers["X-DeviceUUID"].ToString();
                if (string.IsNullOrWhiteSpace(uuid))
                    throw new ApiError(400, "Dispositivo non indicato.");
                body["Ricevuto"] = DateConverter.Now().ToString("s");
                body["UtenteSessione"] = call.User?.Username;
                call.Data.Dispositivi[uuid] = body;
                return null;
            });

            store.Api(app, "Statistics.Trace", false, call =>
            {
                var stats = call.ReadNode()["Stats"] as JsonArray;
                if (stats == null)
                    throw new ApiError(400, "Nessuna statistica nella richiesta.");
                if (stats.Any(item => item is not JsonObject))
                    throw new ApiError(400, "Statistica non valida.");
                foreach (var item in stats)
                {
                    var stat = item.DeepClone();
                    stat["Ricevuto"] = DateConverter.Now().ToString("s");
                    stat["UtenteSessione"] = call.User?.Username;
                    call.Data.Statistiche.Add(stat);
                }
                return null;
            });

            store.Api(app, "Notify.UpdateRegistration", true, call =>
            {
                var body = call.ReadNode();
                if (body["RegistrationsInfo"] is not JsonArray list)
                    throw new ApiError(400, "Nessuna registrazione nella richiesta.");
                string device = call.Http.Request.Headers["X-DeviceUUID"].ToString();
                call.Data.RegistrazioniPush[call.User.Username + "|" + device] = list.DeepClone();
                return null;
            });

            store.Api(app, "Notify.GetMessages", true, call =>
            {
                var now = DateConverter.Now();
                var list = MessagesOf(call.Data, call.User)
                    .Where(m => m.DateInsert <= now)
                    .OrderByDescending(m => m.DateInsert)
                    .Select(m => new
                    {
                        m.Uuid, m.Title, m.ShortText, m.Text,
                        DateInsert = m.DateInsert.ToString("s"),
                        ValidDataTo = m.ValidDataTo?.ToString("s"),
                        // MessageStatusType: 1 unread, 3 read.
                        IdStatus = m.LettoDa.Contains(call.User.Username, StringComparer.OrdinalIgnoreCase) ? 3 : 1
                    }).ToList();
                return new { Data = list, Total = list.Count };
            });

            store.Api(app, "Notify.UpdateMessageStatusToRead", true, call =>
            {
                var req = call.Read<MessageUuidIn>();
                var message = MessagesOf(call.Data, call.User).FirstOrDefault(m => m.Uuid == req.MessageUUID);
                if (message == null)
                    throw new ApiError(400, $"Messaggio '{req.MessageUUID}' non trovato.");
                if (!message.LettoDa.Contains(call.User.Username, StringComparer.OrdinalIgnoreCase))
                    message.LettoDa.Add(call.User.Username);
                return null;
            });

            store.Api(app, "Anagrafiche.RecuperaInfoUtente", true, call =>
            {
                User user = call.User;
                var info = new JsonObject
                {
                    ["CodiceCliente"] = null, ["RagioneSocialeCliente"] = null, ["MailCliente"] = null,
                    ["CodiceAgente"] = null, ["RagioneSocialeAgente"] = null, ["MailAgente"] = null,
                    ["NomeUtente"] = null, ["NumeroTelefono"] = user.Telefono,
                    ["Privacy1"] = user.Privacy1,
                    ["Privacy2"] = user.Privacy2 ? "true" : "false",
                    ["Privacy3"] = user.Privacy3 ? "true" : "false"
                };
                switch (user.Ruolo)
                {
                    case "cliente":
                        info["CodiceCliente"] = user.CodiceCliente;
                        info["RagioneSocialeCliente"] = call.Store.Customer(user.CodiceCliente)?.RagioneSociale;
                        info["MailCliente"] = user.Email;
                        break;
                    case "agente":
                        info["CodiceAgente"] = user.CodiceAgente;
                        info["RagioneSocialeAgente"] = call.Data.Agenti.FirstOrDefault(a => a.CodiceAgente == user.CodiceAgente)?.RagioneSociale;
                        info["MailAgente"] = user.Email;
                        break;
                    default:
                        info["NomeUtente"] = user.NomeUtente ?? user.Username;
                        break;
                }
                return info;
            });

            store.Api(app, "Auth.CambiaInfoUtente", true, call =>
            {
                var req = call.Read<CambiaInfoUtenteIn>();
                User user = call.User;
                if (!string.IsNullOrEmpty(req.Password) && req.Password != user.Password)
                    throw new ApiError(400, "Password non corretta.");
                if (req.NewEmail != null)
                {
                    string email = req.NewEmail.Trim();
                    if (email.Length < 3 || !email.Contains('@') || email.StartsWith("@") || email.EndsWith("@"))
                        throw new ApiError(400, "Indirizzo e-mail non valido.");
                    user.Email = email;
                }
                if (req.NewTelefono != null)
                {
                    if (string.IsNullOrWhiteSpace(req.NewTelefono))
                        throw new ApiError(400, "Numero di telefono non valido.");
                    user.Telefono = req.NewTelefono.Trim();
                }
                user.Privacy1 = req.Privacy1;
                user.Privacy2 = req.Privacy2;
                user.Privacy3 = req.Privacy3;
                return null;
            });
        }

        private static IResult LoginError(string error, string description)
        {
            return Results.Json(new JsonObject { ["error"] = error, ["error_description"] = description }, Store.Json, statusCode: 400);
        }

        private static IResult Login(Store store, IFormCollection form)
        {
            if (form == null || form["grant_type"] != "password")
                return LoginError("unsupported_grant_type", "Richiesta di accesso non valida.");
            User user = store.FindUser(form["username"]);
            if (user == null || user.Password != form["password"].ToString())
                return LoginError("invalid_grant", "Nome utente o password non corretti.");
            if (user.PasswordScadenza.HasValue && user.PasswordScadenza.Value.Date < DateTime.Today)
                return LoginError("4:7", "La password è scaduta: impostane una nuova.");

            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            int seconds = store.Data.DurataSessioneSecondi;
            store.Sessions[token] = (user.Username, DateTime.Now.AddSeconds(seconds));

            var result = new JsonObject
            {
                ["access_token"] = token,
                ["token_type"] = "bearer",
                ["expire_in"] = seconds,
                ["menus"] = MenuJson(store, user),
                ["settings"] = user.Settings?.ToJsonString()
            };
            return Results.Json(result, Store.Json);
        }

        /// <summary>
        /// The menu as the app reads it: a JSON string of an array whose first node's children are
        /// the home tiles; a tile's ItemUrl is the module name.
        /// </summary>
        private static string MenuJson(Store store, User user)
        {
            store.Data.Menu.TryGetValue(user.Menu ?? user.Ruolo, out var tiles);
            var childs = (tiles ?? new List<MenuTile>()).Select((t, i) => new
            {
                Code = (i + 1).ToString(),
                Title = t.Description,
                ItemOrder = i + 1,
                Visible = t.Visible,
                Parentcode = "0",
                ItemUrl = t.ItemUrl,
                IconName = t.IconName,
                Description = t.Description,
                Childs = (object)null,
                Tag = (string)null
            }).ToList();
            var root = new[]
            {
                new { Code = "0", Title = "Menu", ItemOrder = 0, Visible = true, Parentcode = (string)null, ItemUrl = (string)null,
                      IconName = (string)null, Description = (string)null, Childs = childs, Tag = (string)null }
            };
            return JsonSerializer.Serialize(root, Store.Json);
        }

        private static object ChangePassword(Call call)
        {
            var req = call.Read<ChangePasswordIn>();
            User user = call.User ?? call.Store.FindUser(req.UserName);
            if (user == null)
                throw new ApiError(400, "Utente non trovato.");
            if (call.User != null && !string.IsNullOrWhiteSpace(req.UserName) && call.Store.FindUser(req.UserName) != call.User)
                throw new ApiError(400, "L'utente indicato non è quello collegato.");
            if (req.OldPassword != user.Password)
                throw new ApiError(400, "La password attuale non è corretta.");

            var rules = call.Data.RegolePassword;
            string pwd = req.NewPassword ?? "";
            var errors = new List<string>();
            if (pwd.Length < rules.MinLength) errors.Add($"La nuova password deve avere almeno {rules.MinLength} caratteri.");
            if (rules.MaxLength > 0 && pwd.Length > rules.MaxLength) errors.Add($"La nuova password può avere al massimo {rules.MaxLength} caratteri.");
            if (rules.UpperCaseMandatory && !pwd.Any(char.IsUpper)) errors.Add("La nuova password deve contenere una lettera maiuscola.");
            if (rules.LowerCaseMandatory && !pwd.Any(char.IsLower)) errors.Add("La nuova password deve contenere una lettera minuscola.");
            if (rules.NumberMandatory && !pwd.Any(char.IsDigit)) errors.Add("La nuova password deve contenere un numero.");
            if (rules.SpecialCharMandatory && pwd.All(char.IsLetterOrDigit)) errors.Add("La nuova password deve contenere un carattere speciale.");
            var recent = new[] { user.Password }.Concat(user.PasswordPrecedenti.AsEnumerable().Reverse()).Take(Math.Max(1, rules.Lastdifferent));
            bool foundInLast = recent.Contains(pwd);
            if (foundInLast) errors.Add($"La nuova password deve essere diversa dalle ultime {Math.Max(1, rules.Lastdifferent)}.");

            bool success = errors.Count == 0;
            if (success)
            {
                user.PasswordPrecedenti.Add(user.Password);
                user.Password = pwd;
                user.PasswordScadenza = DateTime.Today.AddDays(rules.ExpireDays > 0 ? rules.ExpireDays : 3650);
            }
            return new
            {
                Id = call.Data.Utenti.IndexOf(user) + 1,
                UserName = user.Username,
                OldPassword = (string)null,
                NewPassword = (string)null,
                PasswordRules = rules,
                UpdatePasswordResponse = new { ErrorMessage = success ? null : string.Join(" ", errors), FoundInLast = foundInLast, Success = success }
            };
        }

        private static Customer RegistrationCustomer(Call call, string code)
        {
            var customer = string.IsNullOrWhiteSpace(code) ? null : call.Data.Clienti.FirstOrDefault(c => string.Equals(c.CodiceCliente, code.Trim(), StringComparison.OrdinalIgnoreCase));
            if (customer == null)
                throw new ApiError(400, "Codice cliente non trovato.");
            if (call.Data.Utenti.Any(u => u.CodiceCliente == customer.CodiceCliente))
                throw new ApiError(400, "Il cliente è già registrato: accedi con le tue credenziali.");
            return customer;
        }

        private static IEnumerable<Message> MessagesOf(Data data, User user)
        {
            return data.Messaggi.Where(m => m.Utenti.Contains(user.Username, StringComparer.OrdinalIgnoreCase) || m.Ruoli.Contains(user.Ruolo));
        }
    }
}
