/*
 * Holds one shared, eagerly built set of rating levels, each pairing a server Id, a numeric Value,
 * a code, a translated label and an image name. The rating modal shows Values as its choices and
 * looks levels up by Id when an emoticon is tapped. It clears their shared Selected flags through
 * ResetSelected before each use. An order with no rating points at NotValued.
 */
using Module.Resources;
using MobileFramework.Localization;
using System.Collections.Generic;
using System.Linq;

namespace Module.Valutazione.Data
{
    public class EvaluetionHandler
    {
        /// <summary>
        /// Built when the class is first touched, so the labels are translated once, in the
        /// language active at that moment, and are not refreshed afterwards.
        /// </summary>
        private static EvaluetionHandler _instance = new EvaluetionHandler();

        public readonly EvaluetionItem NotValued;
        public readonly EvaluetionItem VeryBad;
        public readonly EvaluetionItem Bad;
        public readonly EvaluetionItem Inadeguate;
        public readonly EvaluetionItem Sufficient;
        public readonly EvaluetionItem Medium;
        public readonly EvaluetionItem Good;
        public readonly EvaluetionItem VeryGood;

        public readonly List<EvaluetionItem> Values;

        public static EvaluetionHandler Instance => _instance;

        private EvaluetionHandler()
        {
            // NotValued is kept out of Values, so it never appears as a choice, and ById(0)
            // returns null rather than this item.
            NotValued = new EvaluetionItem
            {
                Id = 0,
                Value = 0,
                Codice = "NON_VALUTATO",
                Stato = I18n.Translate("LABEL_EVAL_NON_VALUTATO"),
                Resource = "wink"
            };

            Bad = new EvaluetionItem
            {
                Id = 3,
                Value = 1,
                Codice = "SCARSO",
                Stato = I18n.Translate("LABEL_EVAL_SCARSO"),
                Resource = "sad"
            };
            Inadeguate = new EvaluetionItem
            {
                Id = 5,
                Value = 2,
                Codice = "INSUFFICIENTE",
                Stato = I18n.Translate("LABEL_EVAL_INSUFFICIENTE"),
                Resource = "confused"
            };
            Sufficient = new EvaluetionItem
            {
                Id = 6,
                Value = 3,
                Codice = "SUFFICIENTE",
                Stato = I18n.Translate("LABEL_EVAL_SUFFICIENTE"),
                Resource = "surprised"
            };
            Good = new EvaluetionItem
            {
                Id = 8,
                Value = 4,
                Codice = "BUONO",
                Stato = I18n.Translate("LABEL_EVAL_BUONO"),
                Resource = "happy"
            };
            VeryGood = new EvaluetionItem
            {
                Id = 9,
                Value = 5,
                Codice = "OTTIMO",
                Stato = I18n.Translate("LABEL_EVAL_OTTIMO"),
                Resource = "veryhappy"
            };

            // The order is best first: VeryGood, Good, Sufficient, Inadeguate, Bad. A list bound
            // to Values shows the levels in that order.
            Values = new List<EvaluetionItem>();
            Values.Add(VeryGood);
            Values.Add(Good);
            Values.Add(Sufficient);
            Values.Add(Inadeguate);
            Values.Add(Bad);
        }

        /// <summary>
        /// Searches only Values, so any id other than 3, 5, 6, 8 or 9 gives null. For example,
        /// ById(8) returns Good, whose Value is 4.
        /// </summary>
        public EvaluetionItem ById(int id)
        {
            return Values.FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// With an id above zero, only the matching item is set selected and the others keep their
        /// flags. With zero or less, every item in Values is cleared.
        /// </summary>
        public void ResetSelected(int id = 0)
        {
            foreach (var item in Values)
            {
                if (id > 0)
                {
                    if (item.Id == id)
                    {
                        item.Selected = true;
                    }
                }
                else
                {
                    item.Selected = false;
                }
            }
        }

    }
}
