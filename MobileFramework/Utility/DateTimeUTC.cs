/*
 * Wraps a DateTime held in UTC and writes it as ISO 8601 text with milliseconds and a literal Z.
 * The private constructor lets Now and Parse set an already converted value directly.
 */
using System;

namespace MobileFramework.Utility
{
    public class DateTimeUTC
    {
        public const string ISO8601 = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'";

        private DateTimeUTC() { }

        public DateTimeUTC(DateTime value)
        {
            // ToUniversalTime treats a value of Unspecified kind as local time and shifts it.
            Value = value.ToUniversalTime();
        }

        public DateTime Value { get; internal set; }

        public static DateTimeUTC Now => new DateTimeUTC() { Value = DateTime.UtcNow };

        public static DateTimeUTC Parse(string utc)
        {
            if (string.IsNullOrEmpty(utc))
            {
                return null;
            }
            // Parsing follows the current culture; text ending in Z parses as local time and is
            // converted back to UTC here.
            var local = DateTime.Parse(utc);
            return new DateTimeUTC() { Value = local.ToUniversalTime() };
        }

        public override string ToString()
        {
            return ToStringISO8601();
        }

        public string ToStringISO8601()
        {
            return Value.ToUniversalTime().ToString(ISO8601);
        }

        public static string ToStringISO8601(DateTime timestamp)
        {
            return timestamp.ToUniversalTime().ToString(ISO8601);
        }

        public string ToStringRS3Framework()
        {
            // Formats the stored UTC clock time, with no milliseconds and no Z.
            return FormatHelper.ToStringResDataFramework(this.Value);
        }
    }
}
