/*
 * Wraps one OrdineProdotto as a list row, exposing its description and a display-formatted
 * quantity.
 */
using MobileFramework.Forms.Utility.ListView;
using MobileFramework.Localization;
using MobileFramework.Utility;
using Module.TracciaOrdini.Data;

namespace Module.TracciaOrdini
{
    public class OrderProductListItem : ObservableListItem
    {
        public readonly OrdineProdotto Entity;
        public OrderProductListItem(OrdineProdotto source)
        {
            Entity = source;
        }

        public string DescrizioneProdotto => Entity.DescrizioneProdotto;

        /// <summary>
        /// The value is formatted on every read, so it follows the current Entity value.
        /// </summary>
        public string Quantita => FormatHelper.NumberFormat(Entity.Quantita);

    }


}
