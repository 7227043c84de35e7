/*
 * Gives static, non-XAML access to the TranslateExtension lookup through one lazily created shared
 * instance. It also lets pages switch the local resource coordinate, which the lookup checks
 * before the app and global ones. Creating that instance refreshes the shared culture on iOS and
 * Android. TemporaryChangeLocalLocalizationCoordinate saves the current local coordinate on its
 * first switch and puts it back when called with no type.
 */
using System;

using MobileFramework.Config;
using Xamarin.Forms;

namespace MobileFramework.Localization
{
    public class I18n : TranslateExtension
    {
        private static TranslateExtension TranslateExtension;

        public static string Translate(string key, Type type)
        {
            if (null == TranslateExtension)
            {
                TranslateExtension = new TranslateExtension();
            }

            // The coordinate built from the type is searched before the local, app and global
            // ones; a missing key yields the bracketed error text.
            return TranslateExtension._getText(key, true, new LocalizationCoordinate(type));
        }

        public static string Translate(string key)
        {
            if (null == TranslateExtension)
            {
                TranslateExtension = new TranslateExtension();
            }

            return TranslateExtension._getText(key, true, null);
        }

        public static string TranslateWithAppName(string key)
        {
            if (null == TranslateExtension)
            {
                TranslateExtension = new TranslateExtension();
            }

            // formatError is false, so a missing prefixed key comes back as null instead of
            // bracket text, which lets the plain key be tried next; the miss is still logged.
            var value = TranslateExtension._getText(StaticDesigner.AppName + "." + key, false, null);

            if (string.IsNullOrWhiteSpace(value))
            {
                return TranslateExtension._getText(key, true, null);
            }

            return value;
        }

        internal static LocalizationCoordinate SwitchedLocalLocalizationCoordinate { get; set; }

        public static void ChangeLocalLocalizationCoordinate(Type type)
        {
            if (null != type)
            {
                LocalLocalizationCoordinate = new LocalizationCoordinate(type);
            }
            else
            {
                LocalLocalizationCoordinate = null;
            }
        }

        public static void ChangeLocalLocalizationCoordinateOnAppearing(LocalizationCoordinate value)
        {
            if (null != value)
            {
                LocalLocalizationCoordinate = value;
            }
            else
            {
                LocalLocalizationCoordinate = null;
            }
        }

        [Obsolete()]
        public static void TemporaryChangeLocalLocalizationCoordinate(Type type = null)
        {
            if (null != type)
            {
                if (null == SwitchedLocalLocalizationCoordinate)
                {
                    // Only the first switch saves. If the active coordinate was null, nothing
                    // counts as saved, so a later switch saves the temporary one instead.
                    SwitchedLocalLocalizationCoordinate = LocalLocalizationCoordinate;
                }
                LocalLocalizationCoordinate = new LocalizationCoordinate(type);
            }
            else
            {
                if (null != SwitchedLocalLocalizationCoordinate)
                {
                    LocalLocalizationCoordinate = SwitchedLocalLocalizationCoordinate;
                }
                SwitchedLocalLocalizationCoordinate = null;
            }
        }
    }
}
