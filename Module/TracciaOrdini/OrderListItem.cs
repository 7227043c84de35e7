/*
 * Wraps one Ordine as a list row, passing its fields through for binding. It also adds three
 * derived values: a translated status, an invoiced flag and a combined customer label. Every
 * property reads Entity on each access, so Entity must be set before the row is bound.
 */
using MobileFramework.Forms.Utility.ListView;
using MobileFramework.Localization;
using Module.TracciaOrdini.Data;
using System;

namespace Module.TracciaOrdini
{
    public class OrderListItem : EntityListItemVieModel<Ordine, ListaOrdiniViewModel>
    {
        public bool ShowCustomer { get; private set; }

        public OrderListItem(bool showCustomer)
        {
            ShowCustomer = showCustomer;
            // Raised so that a binding can refresh the flag that was set in the constructor.
            OnPropertyChanged(nameof(ShowCustomer));
        }

        public string Numero => Entity.NumeroOrdine;

        public string Stato => Entity.StatoOrdine;

        /// <summary>
        /// The translation key is built from the status code, so status "F" looks up
        /// "ORDINE_STATO_F".
        /// </summary>
        public string StatoDecodificato => I18n.TranslateWithAppName("ORDINE_STATO_" + Entity.StatoOrdine);

        public DateTime Data => Entity.DataOrdine;
        /// <summary>
        /// Only the exact code "F" counts as invoiced, and the comparison is case-sensitive.
        /// </summary>
        public bool IsFatturato => Entity.StatoOrdine == "F";

        public string DestinazioneRagioneSociale => Entity.RagioneSocialeDestinazione;

        public string DestinazioneIndirizzo => Entity.IndirizzoDestinazione;

        public string DestinazioneCap => Entity.CapDestinazione;

        public string DestinazioneLocalita => Entity.LocalitaDestinazione;

        public string ClienteCodice => Entity.CodiceCliente;

        public string ClienteRagioneSociale => Entity.RagioneSocialeCliente;

        /// <summary>
        /// For example, code "C01" and name "Alfa" give "C01 - Alfa".
        /// </summary>
        public string ClienteDescrizioneEstesa => Entity.CodiceCliente + " - " + Entity.RagioneSocialeCliente;

        public string ClienteIndirizzo => Entity.IndirizzoCliente;

        public string ClienteCap => Entity.CapCliente;

        public string ClienteLocalita => Entity.LocalitaCliente;

    }
}
