/*
 * Describes the reply to an invoice list request. Data holds the Fattura rows and Total is a count
 * sent alongside them. Each Fattura carries the customer, the document identity, two dates, two
 * amounts and a numeric state. Preserve on both classes keeps all their members through linking.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Module.Fatture.Data
{
    [Preserve(AllMembers = true)]
    public class GetListaFattureJsonResponse
    {

        public List<Fattura> Data { get; set; }

        public int Total { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class Fattura
    {

        public string CodiceCliente { get; set; }

        public string RagioneSocialeCliente { get; set; }

        public string DocumentCode { get; set; }

        public string DocumentAnno { get; set; }

        public string DocumentEnteEmittente { get; set; }

        public string Numero { get; set; }

        public string StatoOrdine { get; set; }

        public DateTime Data { get; set; }

        public DateTime DataScadenza { get; set; }

        public decimal Importo { get; set; }

        public decimal ImportoDaSaldare { get; set; }

        public int Stato { get; set; }

    }
}
