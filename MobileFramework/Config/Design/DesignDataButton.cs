/*
 * Holds button styling read from JSON, where every value is optional. A null converted value means
 * the key was absent or the nullable converter returned null, so callers can apply only what is
 * present. Color and font strings go through Support's nullable converters into JsonIgnore'd
 * Converted properties. Border radius, width and size requests bind directly as nullables, and
 * ConvertedMargin assembles the four separately configured sides.
 */
using static MobileFramework.Config.StaticDesigner;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MobileFramework.Config.Design
{
    [Preserve(AllMembers = true)]
    public partial class DesignDataButton
    {
        public DesignDataButton()
        {
        }

        /// <summary>
        /// The nullable converter takes no fallback color, so a missing key leaves
        /// ConvertedBackgroundColor null and the platform default stays in effect.
        /// </summary>
        public string BackgroundColor { set => ConvertedBackgroundColor = Support.ConvertToValitColorNullable(value); }
        [JsonIgnore]
        public Color? ConvertedBackgroundColor { get; set; }

        public string BorderColor { set => ConvertedBorderColor = Support.ConvertToValitColorNullable(value); }
        [JsonIgnore]
        public Color? ConvertedBorderColor { get; set; }

        public int? BorderRadius { get; set; }

        public double? BorderWidth { get; set; }

        public string TextFont { set => ConvertedTextFont = Support.ConvertToValitFontTypeNullable(value); }
        [JsonIgnore]
        public Font? ConvertedTextFont { get; set; }

        public string TextFontFamily { get; set; }

        public FontAttributes? TextFontAttributes { get; set; }

        /// <summary>
        /// Unlike the color setters, this passes Support.FontSizeDefault as a fallback. Once the
        /// key is present, ConvertedTextFontSize gets a value; if the key is absent, it stays null.
        /// </summary>
        public string TextFontSize { set => ConvertedTextFontSize = Support.ConvertToValidFontSize(value, Support.FontSizeDefault); }
        [JsonIgnore]
        public double? ConvertedTextFontSize { get; set; }

        public string TextColor { set => ConvertedTextColor = Support.ConvertToValitColorNullable(value); }
        [JsonIgnore]
        public Color? ConvertedTextColor { get; set; }

        /// <summary>
        /// Private getter: the sides are settable from JSON but are read from outside only through
        /// ConvertedMargin.
        /// </summary>
        public double? MarginLeft { private get; set; }

        public double? MarginTop { private get; set; }

        public double? MarginRight { private get; set; }

        public double? MarginBottom { private get; set; }

        [JsonIgnore]
        public Thickness? ConvertedMargin
        {
            get
            {
                // Null only when none of the four sides was configured. Callers can then skip
                // setting Margin entirely; a side left out is 0.
                if (!MarginLeft.HasValue && !MarginTop.HasValue && !MarginRight.HasValue && !MarginBottom.HasValue)
                    return null;

                return new Thickness(this.MarginLeft ?? 0, this.MarginTop ?? 0, this.MarginRight ?? 0, this.MarginBottom ?? 0);
            }
        }

        public double? WidthRequest { get; set; }

        public double? HeightRequest { get; set; }
    }
}
