/*
 * Reports whether a string parses as an int or a decimal in the current culture, discarding the
 * parsed value; null or empty input returns false.
 */
using System;
namespace MobileFramework.Engine.Utility
{
    public class CheckSupport
    {
        public static bool IsInt(string value)
        {
            int checkInt;
            return Int32.TryParse(value, out checkInt);
        }

        public static bool IsDecimal(string value)
        {
            decimal checkDecimal;
            return decimal.TryParse(value, out checkDecimal);
        }
    }
}
