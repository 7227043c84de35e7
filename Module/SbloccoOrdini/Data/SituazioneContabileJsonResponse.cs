/*
 * Response with amounts and optional dates for one customer; the two DateTime? fields may be null,
 * while any decimal amount that is never set reads zero.
 */
using System;
using Xamarin.Forms.Internals;

namespace Module.SbloccoOrdini.Data
{
    [Preserve(AllMembers =true)]
    public class SituazioneContabileJsonResponse
    {
        public decimal ImportoFido { get; set; }

        public DateTime? ScadenzaFido { get; set; }

        public decimal ImportoAssCredito { get; set; }

        public DateTime? ScadenzaAssCredito { get; set; }

        public decimal SituazioneContabile { get; set; }

        public decimal DocumentiEmessi { get; set; }

        public decimal OrdiniAcquisiti { get; set; }

        public decimal ConsegneDaFatturare { get; set; }

        public decimal FidoResiduo { get; set; }
    }
}
