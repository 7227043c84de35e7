/*
 * Holds the app-wide theme read from JSON. Each setting arrives through a write-only string setter
 * that converts it with Support and stores the result in a paired Converted property. That
 * property is marked JsonIgnore, so Json.NET neither writes it nor fills it directly. Colors go
 * through ConvertToValidColor with a fallback color chosen per property, font sizes go through
 * ConvertToValidFontSize with Support.FontSizeDefault, and the entry height is copied as a double.
 * Consumers read only the Converted properties. A key missing from the JSON leaves its value at
 * the initializer default, or at the type's default for colors, which have no initializer.
 */
using static MobileFramework.Config.StaticDesigner;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MobileFramework.Config.Design
{
    [Preserve(AllMembers = true)]
    public partial class DesignDataApp
    {
        /// <summary>
        /// These initializers run when the object is created, before Json.NET calls any string
        /// setter. A matching key such as FirstTextFontSize overwrites the value later, and a
        /// missing key keeps Support.FontSizeDefault.
        /// </summary>
        [JsonIgnore]
        public double ConvertedFirstTextFontSize { get; set; } = StaticDesigner.Support.FontSizeDefault;

        [JsonIgnore]
        public double ConvertedLabelTextFontSize { get; set; } = StaticDesigner.Support.FontSizeDefault;

        [JsonIgnore]
        public double ConvertedErrorTextFontSize { get; set; } = StaticDesigner.Support.FontSizeDefault;

        [JsonIgnore]
        public double ConvertedMainMenuTextFontSize { get; set; } = StaticDesigner.Support.FontSizeDefault;

        [JsonIgnore]
        public double ConvertedLeftMenuTextFontSize { get; set; } = StaticDesigner.Support.FontSizeDefault;

        /// <summary>
        /// -1 is the Xamarin.Forms value for an unset HeightRequest, so a control given this height
        /// keeps its natural size until EntryHeigthRequest is supplied.
        /// </summary>
        [JsonIgnore]
        public double ConvertedEntryHeigthRequest { get; set; } = -1;

        /// <summary>
        /// The parameterless constructor lets Json.NET create the instance before it applies the
        /// setters; every default comes from the property initializers.
        /// </summary>
        public DesignDataApp()
        {
        }

        /// <summary>
        /// Write-only: the incoming string is not kept, only its converted Color. Serializing this
        /// object therefore emits neither the string nor the JsonIgnore'd color.
        /// </summary>
        public string PrimaryColor { set => ConvertedPrimaryColor = Support.ConvertToValidColor(value, Color.Black); }
        [JsonIgnore]
        public Color ConvertedPrimaryColor { get; set; }

        public string PrimaryDarkColor { set => ConvertedPrimaryDarkColor = Support.ConvertToValidColor(value, Color.Black); }
        [JsonIgnore]
        public Color ConvertedPrimaryDarkColor { get; set; }

        public string PrimaryTextColor { set => ConvertedPrimaryTextColor = Support.ConvertToValidColor(value, Color.Yellow); }
        [JsonIgnore]
        public Color ConvertedPrimaryTextColor { get; set; }

        public string AccentColor { set => ConvertedAccentColor = Support.ConvertToValidColor(value, Color.Black); }
        [JsonIgnore]
        public Color ConvertedAccentColor { get; set; }

        public string WindowsBackgroundColor { set => ConvertedWindowsBackgroundColor = Support.ConvertToValidColor(value, Color.Black); }
        [JsonIgnore]
        public Color ConvertedWindowsBackgroundColor { get; set; }

        public string StatusBarColor { set => ConvertedStatusBarColor = Support.ConvertToValidColor(value, Color.Black); }
        [JsonIgnore]
        public Color ConvertedStatusBarColor { get; set; }

        public string NavigationBarColor { set => ConvertedNavigationBarColor = Support.ConvertToValidColor(value, Color.Black); }
        [JsonIgnore]
        public Color ConvertedNavigationBarColor { get; set; }

        public string SplashBackgroundColor { set => ConvertedSplashBackgroundColor = Support.ConvertToValidColor(value, Color.Fuchsia); }
        [JsonIgnore]
        public Color ConvertedSplashBackgroundColor { get; set; }

        /// <summary>
        /// From here on, the converted colors have internal setters. Code outside this assembly can
        /// change them only through the string setters.
        /// </summary>
        public string FirstTextColor { set => ConvertedFirstTextColor = Support.ConvertToValidColor(value, Color.DarkViolet); }    
        [JsonIgnore]
        public Color ConvertedFirstTextColor { get; internal set; }
        /// <summary>
        /// Writes ConvertedFirstTextFontSize, declared at the top. Its fallback is
        /// Support.FontSizeDefault, the same value that property starts with.
        /// </summary>
        public string FirstTextFontSize { set => ConvertedFirstTextFontSize = Support.ConvertToValidFontSize(value, Support.FontSizeDefault); }

        public string LabelTextColor { set => ConvertedLabelTextColor = Support.ConvertToValidColor(value, Color.Chocolate); }
        [JsonIgnore]
        public Color ConvertedLabelTextColor { get; internal set; }
        public string LabelTextFontSize { set => ConvertedLabelTextFontSize = Support.ConvertToValidFontSize(value, Support.FontSizeDefault); }

        public string ErrorTextFontSize { set => ConvertedErrorTextFontSize = Support.ConvertToValidFontSize(value, Support.FontSizeDefault); }

        public string PlaceholderTextColor { set => ConvertedPlaceholderTextColor = Support.ConvertToValidColor(value, Color.Aquamarine); }
        [JsonIgnore]
        public Color ConvertedPlaceholderTextColor { get; internal set; }

        public string ErrorTextColor { set => ConvertedErrorTextColor = Support.ConvertToValidColor(value, Color.Salmon); }
        [JsonIgnore]
        public Color ConvertedErrorTextColor { get; internal set; }

        public string DisabledTextColor { set => ConvertedDisabledTextColor = Support.ConvertToValidColor(value, Color.Salmon); }
        [JsonIgnore]
        public Color ConvertedDisabledTextColor { get; internal set; }

        public string MainMenuTextColor { set => ConvertedMainMenuTextColor = Support.ConvertToValidColor(value, Color.Crimson); }
        [JsonIgnore]
        public Color ConvertedMainMenuTextColor { get; internal set; }
        public string MainMenuTextFontSize { set => ConvertedMainMenuTextFontSize = Support.ConvertToValidFontSize(value, Support.FontSizeDefault); }

        public string MainMenuIconColor { set => ConvertedMainMenuIconColor = Support.ConvertToValidColor(value, Color.BlueViolet); }
        [JsonIgnore]
        public Color ConvertedMainMenuIconColor { get; internal set; }

        public string LeftMenuTextColor { set => ConvertedLeftMenuTextColor = Support.ConvertToValidColor(value, Color.Crimson); }
        [JsonIgnore]
        public Color ConvertedLeftMenuTextColor { get; internal set; }

        public string LeftMenuIconColor { set => ConvertedLeftMenuIconColor = Support.ConvertToValidColor(value, Color.Crimson); }
        [JsonIgnore]
        public Color ConvertedLeftMenuIconColor { get; internal set; }

        public string LeftMenuTextFontSize { set => ConvertedLeftMenuTextFontSize = Support.ConvertToValidFontSize(value, Support.FontSizeDefault); }

        /// <summary>
        /// Unlike the other setters, this one takes a double and copies it unchanged with no
        /// conversion; a 0 or negative value reaches ConvertedEntryHeigthRequest as is.
        /// </summary>
        public double EntryHeigthRequest { set => ConvertedEntryHeigthRequest = value; }

        public string LinkTextColor { set => ConvertedLinkTextColor = Support.ConvertToValidColor(value, Color.Black); }
        [JsonIgnore]
        public Color ConvertedLinkTextColor { get; internal set; }

        public string LineColor { set => ConvertedLineColor = Support.ConvertToValidColor(value, Color.Black); }
        [JsonIgnore]
        public Color ConvertedLineColor { get; internal set; }
    }
}
