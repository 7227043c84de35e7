/*
 * Entry that filters its text down to a signed decimal number on every change. The handler keeps
 * digits, one leading '-' and one separator ('.' or ','). It caps integer digits at MaxInt and
 * fractional digits at MaxDecimal, then writes the result back to Text. The result passes through
 * FormatHelper.ConvertInvariant only when fractional digits are present and the last kept
 * character is not '0'.
 */
using System;
using Xamarin.Forms;




using MobileFramework.Engine;
using MobileFramework.Utility;




namespace MobileFramework.Forms.Renderer
{
    public class EDecimalEntry : Entry
    {

        public static readonly BindableProperty DisabledColorProperty = BindableProperty.Create("DisabledColor", typeof(Color), typeof(EEntry), Color.LightGray);
        public Color DisabledColor
        {
            get { return (Color)GetValue(DisabledColorProperty); }
            set { SetValue(DisabledColorProperty, value); }
        }

        /// <summary>
        /// A value of 0 drops every separator; a negative value allows any number of fractional
        /// digits.
        /// </summary>
        public static readonly BindableProperty MaxDecimalProperty = BindableProperty.Create("MaxDecimal", typeof(int), typeof(EDecimalEntry), 0);
        public int MaxDecimal
        {
            get { return (int)GetValue(MaxDecimalProperty); }
            set { SetValue(MaxDecimalProperty, value); }
        }

        /// <summary>
        /// A value of 0 or less puts no limit on integer digits.
        /// </summary>
        public static readonly BindableProperty MaxIntProperty = BindableProperty.Create("MaxInt", typeof(int), typeof(EDecimalEntry), 0);
        public int MaxInt
        {
            get { return (int)GetValue(MaxIntProperty); }
            set { SetValue(MaxIntProperty, value); }
        }

        private string oldvalue;





        public EDecimalEntry() : base()
        {
            // The numeric keyboard is set only in the first action given to
            // AppEngine.PlatformSwitch; the second action is empty.
            AppEngine.PlatformSwitch(() =>
            {
                Keyboard = Keyboard.Numeric;
            },() =>
            {
            });

            TextChanged += _onTextChangedOnlyNumber;
        }

        void _onTextChangedOnlyNumber(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            var text = entry.Text;
            if (string.IsNullOrEmpty(text))
                return;

            // Int and Decimal count the kept integer and fractional digits; lastChar stays '_'
            // until a character is kept.
            var Int = 0;
            var Decimal = 0;
            String resultString = "";
            var lastChar = '_';

            foreach (var ch in text.ToCharArray())
            {
                if ("-1234567890,.".IndexOf(ch) >= 0)
                {
                    if (ch == '.' || ch == ',')
                    {
                        if (MaxDecimal == 0)
                            continue;

                        // A leading separator becomes "0" plus the separator, so ".5" ends as
                        // "0.5".
                        if (resultString.Length == 0)
                        {
                            resultString = "0" + ch;
                            Int = 1;
                            continue;
                        }
                        
                        if (resultString.Contains(".") || resultString.Contains(","))
                            continue;
                    }

                    // A '-' is kept only as the first character.
                    if (ch == '-' && resultString.Length > 0)
                        continue;

                    if (resultString.Contains(".") || resultString.Contains(","))
                    {
                        // Example with MaxDecimal 2: "1.567" keeps "1.56", because the '7' is
                        // skipped once Decimal has reached 2.
                        if (MaxDecimal < 0 || Decimal < MaxDecimal)
                            Decimal++;
                        else
                            continue;
                    }
                    else
                    {
                        if (ch != '.' && ch != ',')
                        {
                            // Int counts the digits accepted so far, without the '-', so with
                            // MaxInt 3 "-123" keeps "-123".
                            Int = resultString.TrimStart('-').Length;
                            if (MaxInt > 0 && Int >= MaxInt)
                                continue;
                        }
                    }

                    resultString += ch;
                    lastChar = ch;
                }
            }

            // Trace with MaxInt 3 and MaxDecimal 2: "-12a34.567" filters to "-123.56". Its last
            // kept character is '6', so it goes through ConvertInvariant. By contrast, "1.50" or
            // "12" is written back unchanged.
            if (Decimal > 0 && lastChar != '0')
            {
                entry.Text = Convert.ToString(FormatHelper.ConvertInvariant(resultString, MaxDecimal));
            }
            else
            {
                oldvalue = resultString;
                entry.Text = resultString;
            }
        }
    }
}
