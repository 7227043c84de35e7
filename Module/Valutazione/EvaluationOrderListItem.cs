/*
 * Wraps one order for display, exposes its fields read-only and holds the rating chosen for it in
 * this session.
 */
using Module.Valutazione.Data;
using MobileFramework.Forms.Utility.ListView;
using MobileFramework.Utility;
using System;

namespace Module.Valutazione
{
    public class EvaluationOrderListItem : ObservableListItem
    {
        public readonly OrdineDaValutare Entity;

        private EvaluetionItem _evaluetion;

        public EvaluationOrderListItem(OrdineDaValutare source)
        {
            this.Entity = source;
        }

        public string Numero
        {
            get => this.Entity.NumeroOrdine;
        }

        public string RagioneSocialeDestinazione
        {
            get => this.Entity.RagioneSocialeCliente;
        }

        /// <summary>
        /// Formatted through FormatHelper each time it is read.
        /// </summary>
        public string Importo
        {
            get => FormatHelper.CurrencyFormat(this.Entity.Importo);
        }

        public DateTime Data
        {
            get => this.Entity.DataOrdine;
        }


        /// <summary>
        /// Reads as NotValued until a level is set, and setting null returns it to NotValued. The
        /// change event lets the bound row redraw after the modal records a rating.
        /// </summary>
        public EvaluetionItem Evaluetion
        {
            get => _evaluetion ?? EvaluetionHandler.Instance.NotValued;
            set { _evaluetion = value; OnPropertyChanged("Evaluetion"); }
        }
    }
}
