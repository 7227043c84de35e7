/*
 * Filter with CodiceDeposito, CodiceCliente and DataConsegna strings, plus a field-by-field
 * equality check between two such filters.
 */
using MobileFramework.DataContainer;
using Xamarin.Forms.Internals;

namespace Module.Common.Data.Anagrafiche
{
    [Preserve(AllMembers = true)]
    public class RecuperaProdottidisponibiliJsonRequest : IDataContainerFilter
    {
        public string CodiceDeposito { get; set; }
        public string CodiceCliente { get; set; }
        public string DataConsegna { get; set; }

        /// <summary>
        /// Compares all three fields as ordinal strings, and a null other gives false. Example: the
        /// same codes with a different DataConsegna give false. This is an overload, not an
        /// override, of object.Equals.
        /// </summary>
        public bool Equals(RecuperaProdottidisponibiliJsonRequest other)
        {
            if (other == null)
                return false;

            if (CodiceDeposito != other.CodiceDeposito)
                return false;

            if (CodiceCliente != other.CodiceCliente)
                return false;
            if (DataConsegna != other.DataConsegna)
                return false;

            return true;
        }
    }
}
