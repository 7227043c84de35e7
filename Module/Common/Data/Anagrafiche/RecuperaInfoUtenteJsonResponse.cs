/*
 * Reply of the RecuperaInfoUtente POST, read by InfoUtenteController. Blank string fields are
 * skipped and non-blank ones set user-info entries. Which of the customer, agent and office fields
 * are filled decides the mode flags.
 */
using MobileFramework.Engine.Authentication;
using Xamarin.Forms.Internals;

namespace Module.Common.Data.Anagrafiche
{
    [Preserve(AllMembers = true)]
    public class RecuperaInfoUtenteJsonResponse
    {
        //Id da user Info cliente

        public string CodiceCliente { get; set; }
        public string RagioneSocialeCliente { get; set; }
        public string MailCliente { get; set; }

        //Id da user Info agente
        public string CodiceAgente { get; set; }
        /// <summary>
        /// When non-blank, it switches the modes to AgentMode unless NomeUtente is also set.
        /// </summary>
        public string RagioneSocialeAgente { get; set; }
        public string MailAgente { get; set; }

        //Connessione utente
        public string NomeUtente { get; set; }

        //num telefono
        public string NumeroTelefono { get; set; }

        //Autorizzazione
        public bool Privacy1 { get; set; }
        public string Privacy2 { get; set; }
        public string Privacy3 { get; set; }
    }
}
