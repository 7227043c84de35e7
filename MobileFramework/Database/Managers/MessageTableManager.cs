using MobileFramework.Database.SQLite;
using MobileFramework.Database.Structure.v1;
using MobileFramework.Engine;
using MobileFramework.Utility;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MobileFramework.Database.Managers
{
    /// <summary>
    /// Table manager for MessageEntity
    /// </summary>
    public class MessageTableManager : StandardTableManager<MessageEntity>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="database">App Database</param>
        public MessageTableManager(SQLiteManager database)
            : base(database)
        { }

        /// <summary>
        /// Delete messages expired
        /// </summary>
        /// <param name="expiration">Date for expiration</param>
        /// <returns>Nothing</returns>
        public async Task DeleteExpiredMessageAsync(DateTimeUTC expiration = null)
        {
            // With no argument, the cutoff is the current UTC time.
            if (expiration == null)
                expiration = DateTimeUTC.Now;

            // Purges both expired messages and soft-deleted ones. The filter runs in memory
            // because StatusDeleted is not a column.
            var messages = (await MyAsyncTableQuery.ToListAsync().ConfigureAwait(false)).Where(t => t.Expire < expiration.Value || t.StatusDeleted).ToList();

            if (messages.Count > 0)
            {
                int numberDeleted = 0;
                foreach (MessageEntity message in messages)
                {
                    try
                    {
                        // Deletes by primary key, one row at a time, so a failed row is logged and
                        // the loop continues.
                        Database.DeleteAsync<MessageEntity>(message.Uuid).Wait();
                        numberDeleted++;
                    }
                    catch (Exception exc) // try to delete all records in the list!
                    {
                        Logger.Instance?.Error("Error deleting record", exc);
                    }
                }
            }
        }

        /// <summary>
        /// Delete All records of message
        /// </summary>
        public void Truncate()
        {
            // Removes every row, soft-deleted or not, without going through the entity layer.
            Database.ExecuteAsync("DELETE FROM Message").Wait();
        }
    }
}
