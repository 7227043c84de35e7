/*
 * Deserialization target for the design JSON. Each color arrives as a write-only string property.
 * Its setter converts the string at once and stores the result in a paired JsonIgnore property, so
 * the rest of the app reads only the converted Color values. Button styles, grid and app settings
 * are nested objects.
 */
using MobileFramework.Forms.Utility.Designer;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MobileFramework.Config.Design
{
	[Preserve(AllMembers = true)]
	public class DesignData
	{
		public DesignData() { }

		public string Name { get; set; }

		public DesignDataApp App { get; set; }

		/// <summary>
		/// Blank input leaves the converted value null instead of applying a default. An unparsable
		/// string gives Fuchsia and logs an error.
		/// </summary>
		public string ButtonBackgroundActiveColor { set { ConvertedButtonBackgroundActiveColor = StaticDesigner.Support.ConvertToValitColorNullable(value); } }

		[JsonIgnore]
		public Color? ConvertedButtonBackgroundActiveColor { get; set; }

		public string ButtonBorderActiveColor { set { ConvertedButtonBorderActiveColor = StaticDesigner.Support.ConvertToValitColorNullable(value); } }

		[JsonIgnore]
		public Color? ConvertedButtonBorderActiveColor { get; set; }

		public DesignDataButton ButtonDefault {get;set;}

		public DesignDataButton ButtonNeutral {get;set;}

		public DesignDataButton ButtonPrimary {get;set;}

		public DesignDataButton ButtonDanger {get;set;}

		public DesignDataButton ButtonSuccess {get;set;}

		public DesignDataGrid Grid { get; set; }

		/// <summary>
		/// Blank input gives Red, and an unparsable string gives Fuchsia with an error logged.
		/// Every action icon color below follows the same rule. If the key is absent from the JSON,
		/// the setter never runs and the converted value stays at the Color struct's default.
		/// </summary>
		public string ActionIconPDFColor { set { ConverteActionIconPDFColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConverteActionIconPDFColor { get; internal set; }

		public string ActionIconDefaultColor { set { ConverteActionIconDefaultColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConverteActionIconDefaultColor { get; internal set; }

		public string ActionIconDangerColor { set { ConverteActionIconDangerColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConverteActionIconDangerColor { get; internal set; }


		public string ActionIconPrimaryColor { set { ConverteActionIconPrimaryColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConverteActionIconPrimaryColor { get; internal set; }


		public string ActionIconNeutralColor { set { ConverteActionIconNeutralColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConverteActionIconNeutralColor { get; internal set; }

		public string ActionIconSuccessColor { set { ConverteActionIconSuccessColor = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConverteActionIconSuccessColor { get; internal set; }
	}
}
