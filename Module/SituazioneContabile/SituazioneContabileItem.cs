/*
 * Wraps one accounting-status entity for display in a list, turning its amounts into currency
 * strings and passing its expiry dates through unchanged. Customer and agency descriptions are
 * read from the parent order item rather than the entity. Two color properties flag an expired
 * credit line and a negative residual credit.
 */
using System;
using Module.SbloccoOrdini;
using Module.SbloccoOrdini.Data;
using MobileFramework.Config;
using MobileFramework.Forms.Utility.ListView;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Utility;
using Xamarin.Forms;


namespace Module.SituazioneContabile
{
    public class SituazioneContabileItem : EntityListItemVieModel<SituazioneContabileJsonResponse, EmptyViewModel>
    {
        /// <summary>
        /// Must be assigned before the two description properties below are read, since they
        /// dereference it directly.
        /// </summary>
        public LockedOrderListItem ParentItem { get; set; }
        public string ClienteDescrizioneEstesa => ParentItem.ClienteDescrizioneEstesa;
        public string AgenziaDescrizioneEstesa => ParentItem.AgenziaDescrizioneEstesa;
        public string ImportoFido => FormatHelper.CurrencyFormat(Entity.ImportoFido);
        public DateTime? ScadenzaFido => Entity.ScadenzaFido;
        /// <summary>
        /// A null expiry counts as not expired and keeps the default text color; only a past date
        /// turns red.
        /// </summary>
        public Color ScadenzaFidoColor => ScadenzaFido == null || ScadenzaFido >= DateTime.Now ? StaticDesigner.TextColorFirst : Color.Red;
        public string ImportoAssCredito => FormatHelper.CurrencyFormat(Entity.ImportoAssCredito);
        public DateTime? ScadenzaAssCredito => Entity.ScadenzaAssCredito;
        public string SituazioneContabile => FormatHelper.CurrencyFormat(Entity.SituazioneContabile);
        public string DocumentiEmessi => FormatHelper.CurrencyFormat(Entity.DocumentiEmessi);
        public string OrdiniAcquisiti => FormatHelper.CurrencyFormat(Entity.OrdiniAcquisiti);
        public string ConsegneDaFatturare => FormatHelper.CurrencyFormat(Entity.ConsegneDaFatturare);
        public string FidoResiduo => FormatHelper.CurrencyFormat(Entity.FidoResiduo);
        /// <summary>
        /// Zero counts as non-negative and keeps the default color; any amount below zero is shown
        /// in red.
        /// </summary>
        public Color FidoResiduoColor => Entity.FidoResiduo < 0 ? Color.Red : StaticDesigner.TextColorFirst;
    }
}
