/*
 * Describes part of a button style. Its color strings are converted as soon as they are assigned,
 * through the constructor or through JSON, into Color values that the rest of the app reads.
 */
using MobileFramework.Config;
using MobileFramework.Config.Design;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MobileFramework.Config.Design
{
	/// <summary>
	/// Stili bottoni predefiniti
	/// </summary>
	public partial class DesignDataButton
	{
		/// <summary>
		/// Absent radius, border width and bold take the defaults 10, 0 and true.
		/// </summary>
		public DesignDataButton(string background, string border, string textColor, double radius = 10, double borderWidth = 0, bool textBold = true)
		{
			Background = background;
			Border = border;
			TextColor = textColor;
			Radius = radius;
			BorderWidth = borderWidth;
			TextBold = textBold;
		}

		/// <summary>
		/// Blank input gives Red and an unparsable string gives Fuchsia. The string itself is not
		/// kept.
		/// </summary>
		public string Background { set { ConvertedBackground = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConvertedBackground { get; internal set; }

		/// <summary>
		/// Uses the same conversion rules as Background.
		/// </summary>
		public string Border { set { ConvertedBorder = StaticDesigner.Support.ConvertToValidColor(value, Color.Red); } }

		[JsonIgnore]
		public Color ConvertedBorder { get; internal set; }

		public double Radius { set; get; } = 10;

		public bool TextBold { set; get; } = true;
	}
}
