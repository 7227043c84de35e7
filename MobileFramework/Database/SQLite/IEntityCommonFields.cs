/*
 * Common SQLite entity fields: insert and change times, plus a nullable Deleted time.
 */
using System;

namespace MobileFramework.Database.SQLite
{
    public interface IEntityCommonFields
    {
        DateTime Insert { get; set; }
        DateTime Timestamp { get; set; }
        DateTime? Deleted { get; set; }
    }
}
