using MobileFramework.Database.SQLite;
using SQLite;
using Xamarin.Forms.Internals;

namespace MobileFramework.Database.Structure.v1
{
    /// <summary>
    /// Anlytics information
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [Table("Analytics")]
    public class AnalyticsEntity : EntityCommonFields
    {
        /// <summary>
        /// Primary Key
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Type of log
        /// </summary>
        public int EventType { get; set; }

        /// <summary>
        /// Sub type code; format define by application
        /// </summary>
        public string SubCodeType { get; set; }

        /// <summary>
        /// Data content if any
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Analytic session event unique id
        /// </summary>
        public string EventUUId { get; set; }

        /// <summary>
        /// Username which the analytic event is invoked
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Ovverride ToString method
        /// </summary>
        /// <returns>Data content</returns>
        public override string ToString()
        {
            // Format indexes {0}-{2} refer only to Id, EventType and SubCodeType. Any braces in
            // the ToStringPartial text would be read as format items.
            return string.Format("[" + GetType() + ": Id={0}, EventType={1}, SubCodeType={2}, " + ToStringPartial() + "]", Id, EventType, SubCodeType);
        }
    }
}
