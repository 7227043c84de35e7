using MobileFramework.Database.SQLite;
using MobileFramework.Database.Structure.v1;
using MobileFramework.Utility;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MobileFramework.Database.Managers
{
    /// <summary>
    /// Table manager for AnalyticsEntity
    /// </summary>
    public class AnalyticsTableManager : StandardTableManager<AnalyticsEntity>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="database">App Database</param>
        public AnalyticsTableManager(SQLiteManager database)
            : base(database)
        { }

        /// <summary>
        /// Return a list of event with a timestamp less than timestamp value, if not given the current time will be taken as range
        /// </summary>
        /// <returns>List of last events</returns>
        public async Task<List<AnalyticsEntity>> GetBufferDataBeforeTimestampAsync(DateTimeUTC before = null)
        {
            // With no argument, the cutoff is the current UTC time.
            if (before == null)
                before = DateTimeUTC.Now;

            // The whole table is loaded and filtered in memory on Insert. Rows inserted through
            // InsertAllAsync are filtered on whatever Insert value they carried, since that path
            // leaves it unset.
            return (await MyAsyncTableQuery.ToListAsync().ConfigureAwait(false)).Where(t => t.Insert < before.Value).ToList();
        }
    }
}
