/*
 * Formats byte counts, dates, currency amounts and numbers as text, and parses decimal text
 * entered with a '.' separator. Number formats follow the current culture's separators, and the
 * currency label comes from the I18n translation lookup.
 */
using System;
using System.Globalization;

using MobileFramework.Localization;

namespace MobileFramework.Utility
{
    public static class FormatHelper
    {
        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/az4se3k1(v=vs.110).aspx
        /// yyyy-MM-dd HH:mm:ss
        /// </summary>
        public const string FORMAT_RESDATA_FRAMEWORK = "yyyy'-'MM'-'dd'T'HH':'mm':'ss";

        /// <summary>
        /// The currency pattern shows two to five decimals and the number pattern none to five: 2
        /// gives 2.00 and 2, while 1.234567 gives 1.23457 under both.
        /// </summary>
        public const string CURRENCY_5_DECIMAL = "#,##0.00###";
        public const string NUMBER_5_DECIMAL = "#,##0.#####";

        /// <summary>
        /// Print the memory bytes with the correct aliasing in string
        /// </summary>
        /// <param name="byteCount">The bytes</param>
        /// <returns>String representation</returns>
        public static string BytesToString(long byteCount)
        {
            string[] suf = { "B", "KB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB
            if (byteCount == 0)
                return "0" + suf[0];
            long bytes = Math.Abs(byteCount);
            // The base-1024 log picks the unit: 1536 gives log 1.06 and place 1, and 1536/1024
            // rounded to one decimal prints 1.5 KB; the sign is put back, so -2048 prints -2 KB.
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 1);
            return (Math.Sign(byteCount) * num).ToString() + " " + suf[place];
        }

        public static string ToStringResDataFramework(this DateTime value)
        {
            return value.ToString(FORMAT_RESDATA_FRAMEWORK);
        }

        public static string ToStringRS3Framework(DateTimeUTC value)
        {
            // Converts to local time before formatting, unlike DateTimeUTC.ToStringRS3Framework,
            // which formats the stored UTC value.
            return value.Value.ToLocalTime().ToString(FORMAT_RESDATA_FRAMEWORK);
        }

        /// <summary>
        /// Formats a currency
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>EUR format</returns>
        public static string CurrencyFormat(decimal? value)
        {
            if (null == value)
            {
                // A null amount yields only the currency label.
                return I18n.Translate("LABEL_VALUTA_EURO");
            }
            return value.Value.ToString(FormatHelper.CURRENCY_5_DECIMAL) + " " + I18n.Translate("LABEL_VALUTA_EURO");
        }

        /// <summary>
        ///  Format : 999.9999
        /// </summary>
        /// <param name="value">The value to format</param>
        /// <returns>Formatted number</returns>
        public static string NumberFormat(decimal value)
        {
            return value.ToString(FormatHelper.NUMBER_5_DECIMAL);
        }

        /// <summary>
        /// "," ... -> "."
        /// http://forums.xamarin.com/discussion/18007/localised-numeric-entry
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static decimal ConvertInvariant(string value, int decimalPlaces = 0)
        {
            if (string.IsNullOrEmpty(value))
            {
                return (decimal)0.0;
            }

            string decimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

            decimal preciseValue = 0;
            if (decimalSeparator != ".")
            {
                // Swaps '.' for the culture's separator before the culture-aware parse; with ','
                // as separator, 3.14159 becomes 3,14159 and parses as 3.14159.
                preciseValue = System.Convert.ToDecimal(value.Replace(".", decimalSeparator));
            }
            else
            {
                preciseValue = System.Convert.ToDecimal(value);
            }

            if (decimalPlaces > 0)
            {
                decimal shortened = (decimal)System.Math.Pow(10, decimalPlaces);
                // Truncates toward zero rather than rounding: 3.14159 with two places gives
                // 314.159, cut to 314 and divided back to 3.14; -3.149 gives -3.14.
                preciseValue = decimal.Truncate(preciseValue * shortened) / shortened;
            }
            return preciseValue;
        }
    }
}
