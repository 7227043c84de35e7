/*
 * Json.NET fills each write-only string setter, which converts the text through Support into its
 * paired Color property. A key absent from the JSON never calls the setter, so that Color stays at
 * default(Color) rather than the fallback passed to Support.
 */
using static MobileFramework.Config.StaticDesigner;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MobileFramework.Config.Design
{
    /// <summary>
    /// Grid and list colors read from configuration. Unlike the button style, every value is
    /// non-nullable and gets its own default.
    /// </summary>
    [Preserve(AllMembers = true)]
    public partial class DesignDataGrid
    {
        public DesignDataGrid()
        {
        }

        /// <summary>
        /// Magenta is the fallback Support receives here. With no getter, the string form cannot be
        /// read back.
        /// </summary>
        public string SeparatorColor { set => ConvertedSeparatorColor = Support.ConvertToValidColor(value, Color.Magenta); }
        [JsonIgnore]
        public Color ConvertedSeparatorColor { get; internal set; }

        public string CellBackgroundColor { set => ConvertedCellBackgroundColor = Support.ConvertToValidColor(value, Color.Yellow); }
        /// <summary>
        /// Cell and separator colors can be reassigned only within this assembly, while the two
        /// list-view colors below have public setters.
        /// </summary>
        [JsonIgnore]
        public Color ConvertedCellBackgroundColor { get; internal set; }

        public string ListViewHighlightedBackgroundColor { set => ConvertedListViewHighlightedBackgroundColor = Support.ConvertToValidColor(value, Color.YellowGreen); }
        [JsonIgnore]
        public Color ConvertedListViewHighlightedBackgroundColor { get; set; }

        public string ListViewSelectedBackgroundColor { set => ConvertedListViewSelectedBackgroundColor = Support.ConvertToValidColor(value, Color.LightGoldenrodYellow); }
        [JsonIgnore]
        public Color ConvertedListViewSelectedBackgroundColor { get; set; }
    }
}
