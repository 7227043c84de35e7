using MobileFramework.Config;
using MobileFramework.Config.Design;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MobileFramework.Config.Design
{
	/// <summary>
	/// Each string setter converts as it is deserialised; a key absent from the JSON never runs its
	/// setter, so its Converted value stays default(Color) or 0, not the fallback named here.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class DesignDataApp
	{
		public DesignDataApp() { }

		public string FirstTextColor { set { ConvertedFirstTextColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConvertedFirstTextColor { get; internal set; }

		/// <summary>
		/// Blank size falls back to Large here, but an unparsable one to Default.
		/// </summary>
		public string FirstTextFontSize { set { ConvertedFirstTextFontSize = StaticDesigner.Support.ConvertToValidFontSize(value, StaticDesigner.Support.FontSizeLarge); } }

		[JsonIgnore]
		public double ConvertedFirstTextFontSize { get; internal set; }

		public string LabelTextColor { set { ConvertedLabelTextColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConvertedLabelTextColor { get; internal set; }

		public string LabelTextFontSize { set { ConvertedLabelTextFontSize = StaticDesigner.Support.ConvertToValidFontSize(value, StaticDesigner.Support.FontSizeDefault); } }

		[JsonIgnore]
		public double ConvertedLabelTextFontSize { get; internal set; }

		public string PlaceholderTextColor { set { ConvertedPlaceholderTextColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConvertedPlaceholderTextColor { get; internal set; }

		public string LinkTextColor { set { ConvertedLinkTextColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Blue); } }

		[JsonIgnore]
		public Color ConvertedLinkTextColor { get; internal set; }

		public string DisabledTextColor { set { ConvertedDisabledTextColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Gray); } }

		[JsonIgnore]
		public Color ConvertedDisabledTextColor { get; internal set; }

		public string ErrorTextColor { set { ConvertedErrorTextColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConvertedErrorTextColor { get; internal set; }

		public string ErrorTextFontSize { set { ConvertedErrorTextFontSize = StaticDesigner.Support.ConvertToValidFontSize(value, StaticDesigner.Support.FontSizeSmall); } }

		[JsonIgnore]
		public double ConvertedErrorTextFontSize { get; internal set; }

		public string MainMenuTextColor { set { ConvertedMainMenuTextColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConvertedMainMenuTextColor { get; internal set; }

		public string MainMenuIconColor { set { ConvertedMainMenuIconColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConvertedMainMenuIconColor { get; internal set; }

		public string LineColor { set { ConvertedLineColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Black); } }

		[JsonIgnore]
		public Color ConvertedLineColor { get; internal set; }

		public string AccentColor { set { ConvertedAccentColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Black); } }

		[JsonIgnore]
		public Color ConvertedAccentColor { get; internal set; }

		public string WindowsBackgroundColor { set { ConvertedWindowsBackgroundColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Black); } }

		[JsonIgnore]
		public Color ConvertedWindowsBackgroundColor { get; internal set; }

		public string PrimaryColor { set { ConvertedPrimaryColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Black); } }

		[JsonIgnore]
		public Color ConvertedPrimaryColor { get; internal set; }

		public string PrimaryTextColor { set { ConvertedPrimaryTextColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Black); } }

		[JsonIgnore]
		public Color ConvertedPrimaryTextColor { get; internal set; }

		public string LeftMenuTextColor { set { ConvertedLeftMenuTextColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Black); } }

		[JsonIgnore]
		public Color ConvertedLeftMenuTextColor { get; internal set; }

		public string LeftMenuTextFontSize { set { ConvertedLeftMenuTextFontSize = StaticDesigner.Support.ConvertToValidFontSize(value, StaticDesigner.Support.FontSizeDefault); } }

		[JsonIgnore]
		public double ConvertedLeftMenuTextFontSize { get; internal set; }

		public string LeftMenuIconColor { set { ConvertedLeftMenuIconColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Black); } }

		[JsonIgnore]
		public Color ConvertedLeftMenuIconColor { get; internal set; }

		/// <summary>
		/// Parsed with the current culture, not the converter; any value that does not parse, blank
		/// included, gives 30.
		/// </summary>
		public string EntryHeigthRequest { set { ConvertedEntryHeigthRequest = double.TryParse(value, out var size) ? size : 30; } }

		[JsonIgnore]
		public double ConvertedEntryHeigthRequest { get; internal set; }

		public string SplashBackgroundColor { set { ConvertedSplashBackgroundColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Black); } }

		[JsonIgnore]
		public Color ConvertedSplashBackgroundColor { get; internal set; }
	}

	[Preserve(AllMembers = true)]
	public class DesignDataGrid
	{
		/// <summary>
		/// Separator defaults to transparent, so a blank entry hides the line.
		/// </summary>
		public string SeparatorColor { set { ConvertedSeparatorColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Transparent); } }

		[JsonIgnore]
		public Color ConvertedSeparatorColor { get; internal set; }
	}
}

namespace MobileFramework.Config.Design
{
	/// <summary>
	/// Stili bottoni predefiniti
	/// </summary>
	[Preserve(AllMembers = true)]
	public class DesignDataButton
	{
		public DesignDataButton() { }

		/// <summary>
		/// JSON binds constructor arguments by name; absent radius, border width and bold take the
		/// defaults 10, 0 and true.
		/// </summary>
		[JsonConstructor]
		public DesignDataButton(string background, string border, string textColor, double radius = 10, double borderWidth = 0, bool textBold = true)
		{
			Background = background;
			Border = border;
			TextColor = textColor;
			Radius = radius;
			BorderWidth = borderWidth;
			TextBold = textBold;
		}

		public string Background { set { ConvertedBackground = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConvertedBackground { get; internal set; }

		public string Border { set { ConvertedBorder = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConvertedBorder { get; internal set; }

		public string TextColor { set { ConvertedTextColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConvertedTextColor { get; internal set; }

		public double Radius { set; get; } = 10;

		public double BorderWidth { set; get; } = 0;

		public bool TextBold { set; get; } = true;
	}
}
