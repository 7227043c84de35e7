using MobileFramework.Utility;
using SQLite;
using System;

namespace MobileFramework.Database.SQLite {
    /// This class could be replaced by plugin or nuget package,
    /// but now is easier hard code
    public class EntityCommonFields : IEntityCommonFields {

        /// <summary>
        /// Set to the current UTC time when the object is built, so rows loaded from the database
        /// get it overwritten by the stored value.
        /// </summary>
        public DateTime Insert { get; set; } = DateTimeUTC.Now.Value;

        public DateTime Timestamp { get; set; }

        public DateTime? Deleted { get; set; }

        /// <summary>
        /// Gives the common fields for subclass ToString output; the closing bracket expects the
        /// caller to open it.
        /// </summary>
        protected String ToStringPartial() {
            return string.Format("Insert={0}, Timestamp={1}, Delete={2}]", Insert, Timestamp, Deleted);
        }
    }
}
