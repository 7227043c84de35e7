/*
 * Response shapes for the order lookup: a list of orders plus a Total count, where each order
 * carries header, agency, deposit, customer and destination data and a list of block entries. Each
 * OrdineBlocco reports whether it is still blocked by comparing StatoBlocco with STATO_BLOCCATO.
 * LockedOrderListItem reads TipoBlocco, IsBloccato, LivelloBlocco and AbilitazioneSblocco from
 * each entry to set its four lock indicators.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Module.SbloccoOrdini.Data
{
    [Preserve(AllMembers = true)]
    public class RecuperaOrdiniBloccatiJsonResponse
    {
        /// <summary>
        /// Total is a separate field, so it need not equal Data.Count.
        /// </summary>
        public List<OrdineBloccato> Data { get; set; }

        public int Total { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class OrdineBloccato
    {
        public string NumeroOrdine { get; set; }

        public DateTime DataOrdine { get; set; }

        public string CodiceAgenzia { get; set; }

        public string DescrizioneAgenzia { get; set; }

        public string CodiceDeposito { get; set; }

        public string DescrizioneDeposito { get; set; }

        public string CodiceCliente { get; set; }

        public string RagioneSocialeCliente { get; set; }

        public string CapCliente { get; set; }

        public string IndirizzoCliente { get; set; }

        public string LocalitaCliente { get; set; }

        public string ProvinciaCliente { get; set; }

        public string CodiceDestinazione { get; set; }

        public string RagioneSocialeDestinazione { get; set; }

        public string CapDestinazione { get; set; }

        public string IndirizzoDestinazione { get; set; }

        public string LocalitaDestinazione { get; set; }

        public string ProvinciaDestinazione { get; set; }

        public string FlagCreditoAssicurato { get; set; }

        /// <summary>
        /// LockedOrderListItem enumerates this list in its constructor, so it must be non-null by
        /// then; an empty list leaves all four indicators unlocked.
        /// </summary>
        public List<OrdineBlocco> ListaBlocchi { get; set; }
    }
}

namespace Module.SbloccoOrdini
{
    /// <summary>
    /// The last four values match, in order, the labels of Lock1 to Lock4 in LockedOrderListItem.
    /// </summary>
    public enum DetailType {
        DatiCliente,
        FidoInsufficiente,
        PresenzaInsoluti,
        PresenzaScaduti,
        PrezzoMinimo
    }
}

namespace Module.SbloccoOrdini.Data
{
    [Preserve(AllMembers = true)]
    public class OrdineBlocco
    {
        /// <summary>
        /// The three fields are static but not readonly, and IsBloccato compares against
        /// STATO_BLOCCATO at each read, so reassigning that field changes which entries count as
        /// blocked.
        /// </summary>
        public static string STATO_BLOCCATO = "B";
        public static string STATO_SBLOCCATO_MANUALE = "S";
        public static string STATO_SBLOCCATO_AUTOMATICO = "A";



        /// <summary>
        /// This value is passed to _iconFromNumber as the icon number; -1 falls outside 1 to 6, so
        /// a blocked entry that keeps the default shows "md-lock".
        /// </summary>
        public int LivelloBlocco { get; set; } = -1;

        public string TipoBlocco { get; set; }

        public int ProgressivoBlocco { get; set; }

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

        public string AbilitazioneSblocco { get; set; }

        public string Messaggio { get; set; }

        /// <summary>
        /// String == is an ordinal, case-sensitive comparison, so only "B" gives true; "S", "A",
        /// "b" and null all give false.
        /// </summary>
        public bool IsBloccato { get { return STATO_BLOCCATO == StatoBlocco; } }

    }
}
