using MobileFramework.Database.SQLite;
using MobileFramework.Database.Structure.v1;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MobileFramework.Database.Managers
{
    /// <summary>
    /// Table manager for AppDictionary
    /// </summary>
    public class AppDictionaryTableManager : StandardTableManager<AppDictionaryEntity>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="database">App Database</param>
        public AppDictionaryTableManager(SQLiteManager database)
            : base(database)
        { }

        /// <summary>
        /// Retrieve a list of AppDictionary setting associated to a group
        /// </summary>
        /// <param name="group">AppDictionaryKey.group</param>
        /// <returns>List of setting</returns>
        public async Task<List<AppDictionaryEntity>> GetListByGroupAsync(string group)
        {
            // Loads every row and filters in memory with a case-sensitive match. A row whose Group
            // is null throws a NullReferenceException here.
            return (await MyAsyncTableQuery.ToListAsync().ConfigureAwait(false)).Where(t => t.Group.Equals(group)).ToList();
        }

        /// <summary>
        /// Retrieve a list of AppDictionary setting associated device group
        /// </summary>
        /// <returns>List of setting</returns>
        public Task<List<AppDictionaryEntity>> GetDeviceInfoListAsync()
        {
            // Same full-table read as GetListByGroupAsync, limited to the device group.
            return GetListByGroupAsync(AppDictionaryGroup.DEVICE);
        }

        /// <summary>
        /// Retrieve a list of AppDictionary setting associated auth group
        /// </summary>
        /// <returns>List of setting</returns>
        public Task<List<AppDictionaryEntity>> GetAuthenticationListAsync()
        {
            // Same full-table read as GetListByGroupAsync, limited to the auth group.
            return GetListByGroupAsync(AppDictionaryGroup.AUTH);
        }
    }
}
