/*
 * Helpers that hand an optional value to a setter callback, or else run a fallback. A value is
 * usable when it is non-null for the struct types, non-null and at least zero for Int and Double,
 * and not null, empty or whitespace for FontFamily. The fallback runs only when the value is not
 * usable, useDefaultIfNull is true and a fallback was supplied. Otherwise nothing happens.
 * ButtonStandardDesigner nests a second Check call as the fallback to get preset-then-default
 * resolution.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.Utility.Designer
{
    public class Check
    {
        public static void Color(Color? value, System.Action<Color> actionThen, bool useDefaultIfNull = false, System.Action actionElse = null)
        {
            if (value != null)
            {
                actionThen(value.Value);
            }
            else
            {
                // Both conditions are required. A call that relies on the default parameters never
                // runs a fallback and simply leaves the target unchanged.
                if (useDefaultIfNull && actionElse != null)
                {
                    actionElse();
                }
            }
        }

        public static void Int(int? value, System.Action<int> actionThen, bool useDefaultIfNull = false, System.Action actionElse = null)
        {
            // The comparison is lifted over the nullable, so a negative value counts as missing:
            // -1 with the flag set runs the fallback, and without it nothing is applied.
            if (value != null && value >= 0)
            {
                actionThen(value.Value);
            }
            else
            {
                if (useDefaultIfNull && actionElse != null)
                {
                    actionElse();
                }
            }
        }

        public static void Double(double? value, System.Action<double> actionThen, bool useDefaultIfNull = false, System.Action actionElse = null)
        {
            // Negatives count as missing here as well. NaN also fails the >= 0 test, so it takes
            // the fallback path too.
            if (value != null && value >= 0)
            {
                actionThen(value.Value);
            }
            else
            {
                if (useDefaultIfNull && actionElse != null)
                {
                    actionElse();
                }
            }
        }

        public static void Font(Font? value, System.Action<Font> actionThen, bool useDefaultIfNull = false, System.Action actionElse = null)
        {
            if (value != null)
            {
                actionThen(value.Value);
            }
            else
            {
                if (useDefaultIfNull && actionElse != null)
                {
                    actionElse();
                }
            }
        }

        public static void FontAttributes(FontAttributes? value, System.Action<FontAttributes> actionThen, bool useDefaultIfNull = false, System.Action actionElse = null)
        {
            if (value != null)
            {
                actionThen(value.Value);
            }
            else
            {
                if (useDefaultIfNull && actionElse != null)
                {
                    actionElse();
                }
            }
        }

        public static void FontFamily(string value, System.Action<string> actionThen, bool useDefaultIfNull = false, System.Action actionElse = null)
        {
            // A whitespace-only family such as " " is treated as missing, not passed to the
            // setter.
            if (!string.IsNullOrWhiteSpace(value))
            {
                actionThen(value);
            }
            else
            {
                if (useDefaultIfNull && actionElse != null)
                {
                    actionElse();
                }
            }
        }

        public static void Thickness(Thickness? value, System.Action<Thickness> actionThen, bool useDefaultIfNull = false, System.Action actionElse = null)
        {
            if (value != null)
            {
                actionThen(value.Value);
            }
            else
            {
                if (useDefaultIfNull && actionElse != null)
                {
                    actionElse();
                }
            }
        }
    }
}
