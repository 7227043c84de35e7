/*
 * The reply of the order search: a Data list of orders plus a Total. Each order carries its number
 * and state, the customer's and the destination's name and address, an optional invoice, and its
 * product lines. Preserve(AllMembers = true) keeps every property from being trimmed by the
 * linker, so the JSON deserializer can still set them.
 */
using System;
using System.Collections.Generic;
using Module.Fatture.Data;
using Xamarin.Forms.Internals;

namespace Module.TracciaOrdini.Data
{
    [Preserve(AllMembers = true)]
    public class RecuperaOrdiniJsonResponse
    {
        public List<Ordine> Data { get; set; }

        public int Total { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class Ordine
    {
        public string NumeroOrdine { get; set; }

        /// <summary>
        /// "F" means invoiced; every code is shown through the key ORDINE_STATO_ plus the code.
        /// </summary>
        public string StatoOrdine { get; set; }

        /// <summary>
        /// Unlike the request's date strings, the order date arrives as a DateTime.
        /// </summary>
        public DateTime DataOrdine { get; set; }

        public string CodiceCliente { get; set; }

        public string RagioneSocialeCliente { get; set; }

        public string IndirizzoCliente { get; set; }

        public string CapCliente { get; set; }

        public string LocalitaCliente { get; set; }

        public string RagioneSocialeDestinazione { get; set; }

        public string IndirizzoDestinazione { get; set; }

        public string CapDestinazione { get; set; }

        public string LocalitaDestinazione { get; set; }

        /// <summary>
        /// The invoice of an invoiced order, or null.
        /// </summary>
        public Fattura Fattura { get; set; }

        /// <summary>
        /// One entry per product with its quantity; there is no price or code.
        /// </summary>
        public List<OrdineProdotto> ListaProdottiQuantita { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class OrdineProdotto
    {
        public string DescrizioneProdotto { get; set; }

        /// <summary>
        /// A decimal, so fractional quantities such as 2.5 are kept exactly.
        /// </summary>
        public decimal Quantita { get; set; }
    }
}
