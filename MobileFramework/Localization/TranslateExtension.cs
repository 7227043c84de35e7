/*
 * Resolves localized strings both as a XAML markup extension and through internal calls, searching
 * resource coordinates in a fixed order. The three static coordinates and the culture are shared
 * by every instance, so setting them anywhere changes all later lookups. A missing key or a
 * failing lookup is logged. By default the caller then gets a bracketed marker with the key and
 * culture name instead of an exception.
 */
using System;
using System.Globalization;
using System.Resources;

using MobileFramework.Config;
using MobileFramework.Engine;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileFramework.Localization
{
    /// <summary>
    /// Lets XAML give the key positionally without naming Text.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public static LocalizationCoordinate GlobalLocalizationCoordinate { get; set; }

        public static LocalizationCoordinate AppLocalizationCoordinate { get; set; }

        public static LocalizationCoordinate LocalLocalizationCoordinate { get; set; }

        /// <summary>
        /// Null until an instance is constructed on iOS or Android; every lookup and every error
        /// marker reads it.
        /// </summary>
        public static CultureInfo Culture { get; private set; }

        public TranslateExtension()
        {
            if (Device.RuntimePlatform == Device.iOS ||
                Device.RuntimePlatform == Device.Android)
            {
                // Other platforms leave Culture null, so resources use the thread's UI culture and
                // the error texts show no culture name.
                Culture = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            }
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return _getText(Text);
        }

        /// <summary>
        /// Returns "" for a null key. Otherwise the first non-null string wins, searched in the
        /// explicit coordinate, then local, app and global; any coordinate left null is skipped.
        /// </summary>
        internal string _getText(string key, bool formatError = true, LocalizationCoordinate localization = null)
        {
            if (null == key)
            {
                return "";
            }

            try
            {
                string value = null;

                if (null != localization)
                {
                    value = localization.ResourceManager.GetString(key, Culture);
                }

                if (null == value && null != LocalLocalizationCoordinate)
                {
                    value = LocalLocalizationCoordinate.ResourceManager.GetString(key, Culture);
                }

                if (null == value && null != AppLocalizationCoordinate)
                {
                    value = AppLocalizationCoordinate.ResourceManager.GetString(key, Culture);
                }

                if (null == value && null != GlobalLocalizationCoordinate)
                {
                    value = GlobalLocalizationCoordinate.ResourceManager.GetString(key, Culture);
                }

                if (null == value)
                {
                    // Lists the searched base names for the log, e.g. local 'A' and global 'G'
                    // give 'A', 'G'.
                    string resources = "";

                    if (null != LocalLocalizationCoordinate)
                    {
                        resources += ((resources.Length > 0) ? ", " : "") + "'" + LocalLocalizationCoordinate.ResourceId + "'";
                    }
                    if (null != AppLocalizationCoordinate)
                    {
                        resources += ((resources.Length > 0) ? ", " : "") + "'" + AppLocalizationCoordinate.ResourceId + "'";
                    }
                    if (null != GlobalLocalizationCoordinate)
                    {
                        resources += ((resources.Length > 0) ? ", " : "") + "'" + GlobalLocalizationCoordinate.ResourceId + "'";
                    }

                    Logger.Instance.Error(string.Format("Key '{0}' was not found in resources {1} for culture '{2}'.", key, resources, Culture?.Name), false);
                    if (formatError)
                    {
                        // For key TITLE under culture it-IT this gives [TITLE:it-IT]; with
                        // formatError false the value stays null.
                        value = string.Format("[{0}:{1}]", key, Culture?.Name); // Lets the user know something is wrong if the specified key doesn't exist.
                    }
                }

                return value;
            }
            catch (Exception ex)
            {
                // Reached when GetString throws, such as when a coordinate's resource set cannot
                // be found; the leading E in the marker tells this apart from a missing key.
                Logger.Instance.Error("ResourceManager.GetString: " + ex.Message, ex, false);
                if (formatError)
                {
                    return string.Format("E[{0}:{1}]", key, Culture?.Name);
                }

                return null;
            }
        }
    }
}
