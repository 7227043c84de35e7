/*
 * Wraps one Documento for list display, exposing its code, creation date, formatted size and a
 * numbered description derived from its row position.
 */
using System;
using MobileFramework.Utility;
using Module.Documenti.Data;

namespace Module.Documenti {
    public class DocumentListItem {
        public readonly Documento Entity;

        public DocumentListItem(Documento source, int id) {
            Entity = source;
            Id = id;
        }

        public int Id { get; internal set; }
        public string Uuid { get { return Entity.Code; } }
        /// <summary>
        /// One-based number for display; Id 0 gives Progressivo 1, and Descrizione becomes "1. "
        /// followed by the entity's own description.
        /// </summary>
        public int Progressivo { get { return Id + 1; } }
        public string Descrizione { get { return $"{Progressivo}. {Entity.Descrizione}"; } }
        public DateTime Data { get { return Entity.DataCreazione; } }
        public string Size { get { return FormatHelper.BytesToString(Entity.Dimensione); } }
    }
}
