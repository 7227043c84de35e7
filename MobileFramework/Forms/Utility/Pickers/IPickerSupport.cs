using System.Collections.Generic;

namespace MobileFramework.Forms.Utility.Pickers
{
    /// <summary>
    /// Source holds the objects behind a picker, Items holds their display strings, and Empty is
    /// the entry used when nothing is selected.
    /// </summary>
    public interface IPickerSupport<TSource>
    {
        List<TSource> Source { get; }
        /// <summary>
        /// Restituisce una lista di stringhe dalla lista di categorie.
        /// </summary>
        /// <value>Lista di stringhe.</value>
        List<string> Items { get; }
        TSource Empty { get; set; }
    }
}
