using MobileFramework.Engine;
using MobileFramework.Utility;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MobileFramework.Database.SQLite
{
    /// <summary>
    /// Manage the standard entity with the id as primary key
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class StandardTableManager<T> where T : IEntityCommonFields, new()
    {
        /// <summary>
        /// Shared manager; Database and MyAsyncTableQuery below are taken from it once, at
        /// construction.
        /// </summary>
        internal readonly SQLiteManager Manager;
        internal readonly SQLiteAsyncConnection Database;
        internal readonly AsyncTableQuery<T> MyAsyncTableQuery;

        public StandardTableManager(SQLiteManager databaseManager)
        {
            Manager = databaseManager;
            Database = Manager.CurrentDataBase;
            // MyAsyncTableQuery is built once and reused by the derived managers for their
            // full-table reads.
            MyAsyncTableQuery = Database.Table<T>();
            // Blocks until the table exists, so every call made after construction finds the table
            // in place. Creating a table that already exists leaves its rows in place.
            Manager.CurrentDataBase.CreateTableAsync<T>().Wait();
        }

        /// <summary>
        /// Insert all T element
        /// </summary>
        /// <returns>Number of element inserted</returns>
        public Task<int> InsertAllAsync(List<T> items)
        {
            // Stamps every item with the same kind of UTC time before the batch insert. Only
            // Timestamp is set here; Insert keeps whatever the caller put in it.
            items = items.Select(r => { r.Timestamp = DateTimeUTC.Now.Value; return r; }).ToList();
            return Database.InsertAllAsync(items);
        }

        /// <summary>
        /// Insert a T element
        /// </summary>
        /// <param name="item"></param>
        /// <returns>Number of element inserted</returns>
        public Task<int> InsertAsync(T item)
        {
            // A single insert sets both Timestamp and Insert to the current UTC time. The two
            // reads of Now can differ by a few ticks.
            item.Timestamp = DateTimeUTC.Now.Value;
            item.Insert = DateTimeUTC.Now.Value;
            return Database.InsertAsync(item);
        }

        /// <summary>
        /// Insert or replace a T element
        /// </summary>
        /// <param name="item"></param>
        /// <returns>Number of element inserted</returns>
        public Task<int> InsertOrReplaceAsync(T item)
        {
            // Only Timestamp is refreshed, so a replaced row keeps the Insert value carried by the
            // item.
            item.Timestamp = DateTimeUTC.Now.Value;
            return Database.InsertOrReplaceAsync(item);
        }

        /// <summary>
        /// Delete a T element
        /// </summary>
        /// <param name="item"></param>
        /// <returns>Number of element deleted</returns>
        public Task<int> DeleteAsync(T item)
        {
            return Database.DeleteAsync(item);
        }

        /// <summary>
        /// Delete a T list of elements
        /// </summary>
        /// <param name="items"></param>
        /// <returns>Number of element effectively deleted</returns>
        public Task<int> DeleteAsync(List<T> items)
        {
            // Each row is deleted on its own, so one failure does not stop the rest. The count
            // returned covers only the rows whose delete did not throw.
            return Task.Run(() =>
            {
                int numberDeleted = 0;
                foreach (T item in items)
                {
                    try
                    {
                        Database.DeleteAsync(item).Wait();
                        numberDeleted++;
                    }
                    catch (Exception exc) // try to delete all records in the list!
                    {
                        Logger.Instance?.Error("Error deleting record", exc);
                    }
                }
                return numberDeleted;
            });
        }

        /// <summary>
        /// Retrieve a T element by is primary key
        /// </summary>
        /// <param name="pk"></param>
        /// <returns>The T element with the primary key given</returns>
        public Task<T> GetAsync(object pk)
        {
            // GetAsync throws when no row has the key; use FindAsync for a null result instead.
            return Database.GetAsync<T>(pk);
        }

        /// <summary>
        /// Retrieve a T element by is primary key
        /// </summary>
        /// <param name="pk"></param>
        /// <returns>Null where the T element with the primary key given is not found</returns>
        public Task<T> FindAsync(object pk)
        {
            return Database.FindAsync<T>(pk);
        }

        /// <summary>
        /// Count each record in the table
        /// </summary>
        /// <returns>Number of element on the table</returns>
        public Task<int> CountAsync()
        {
            return Database.Table<T>().CountAsync();
        }

        /// <summary>
        /// Update a T element
        /// </summary>
        /// <param name="item"></param>
        /// <returns>Number of element updated</returns>
        public Task<int> UpdateAsync(T item)
        {
            // Every update refreshes Timestamp, so Timestamp always holds the last write time.
            item.Timestamp = DateTimeUTC.Now.Value;
            return Database.UpdateAsync(item);
        }

        /// <summary>
        /// Mark as deleted a T item
        /// </summary>
        /// <param name="item"></param>
        /// <returns>Number of element updated</returns>
        public Task<int> MarkDeleteAsync(T item)
        {
            // Soft delete: the row stays in the table and Deleted takes the same instant as
            // Timestamp. Readers must check Deleted themselves.
            item.Timestamp = DateTimeUTC.Now.Value;
            item.Deleted = item.Timestamp;
            return Database.UpdateAsync(item);
        }

        // --------------------------------------------------------------------
        // Query
        // --------------------------------------------------------------------

        /// <summary>
        /// Retrieve all T element encoded as list
        /// </summary>
        /// <returns>Return the list of T elements encoded</returns>
        public Task<List<T>> ToListAsync()
        {
            return Database.Table<T>().ToListAsync();
        }
    }
}
