using Xamarin.Forms.Internals;

namespace Module.Fatture.Data
{
    [Preserve(AllMembers = true)]
    public class GetListaFattureJsonRequest
    {

        /// <summary>
        /// Filter fields for the invoice list; the range bounds are sent as strings, not parsed
        /// dates.
        /// </summary>
        public string CodiceCliente { get; set; }

        /// <summary>
        /// Invoice state filter, same numeric codes as Fattura.Stato; left unset (null) for every
        /// state.
        /// </summary>
        public int? Stato { get; set; }

        public string DataInizio { get; set; }

        public string DataFine { get; set; }

        public string NumeroDocumentoDal { get; set; }

        public string NumeroDocumentoAl { get; set; }

    }
}
