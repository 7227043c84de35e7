/*
 * Loads the app's design settings from embedded JSON and exposes them through static accessors. It
 * also provides localization setup, platform checks, value converters, image resource loading and
 * a lazily resolved platform designer. StaticDesigner.Initialize reads a shared design file from
 * the main application project, merges a platform file from the platform project over it, and
 * deserializes the result into DesignData. DesignData's setters call back into
 * StaticDesigner.Support to convert colors. The static accessors read DesignData, which is set
 * only when Initialize returns true.
 */
using Acr.UserDialogs;
using MobileFramework.Config.Design;
using MobileFramework.Engine;
using MobileFramework.Forms;
using MobileFramework.Forms.Utility.Designer;
using MobileFramework.Localization;
using MobileFramework.OnPlatform;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MobileFramework.Config
{
	public class StaticConfigSupport
	{
		/// <summary>
		/// Only iOS and Android query the platform ILocalize service. The culture it reports is
		/// applied back through SetLocale and returned. Other platforms get null and nothing
		/// changes.
		/// </summary>
		public CultureInfo SetupLocalization()
		{
			// Localize
			if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
			{
				ILocalize localize = DependencyService.Get<ILocalize>();
				CultureInfo ci = localize.GetCurrentCultureInfo();
				localize.SetLocale(ci);
				return ci;
			}
			return null;
		}
	}

	public class StaticInfo
	{
		/// <summary>
		/// "iOS", "Android", WPF", "GTK", OSX", "Tizen"
		/// </summary>
		public static string RuntimePlatform => Device.RuntimePlatform;

		public static bool PlatformAndroid => Device.RuntimePlatform == Device.Android;

		public static bool PlatformIOS => Device.RuntimePlatform == Device.iOS;

		/// <summary>
		/// 0 => Not supported, 1=> Ios, 2 => android
		/// </summary>
		/// <value>The target platform.</value>
		public static int TargetPlatform
		{
			get
			{
				if (Device.RuntimePlatform == Device.iOS) return 1;
				if (Device.RuntimePlatform == Device.Android) return 2;
				return 0;
			}
		}
	}

	[Preserve(AllMembers = true)]
	public class StaticDesigner
	{

		/// <summary>
		/// The merged design JSON, which stays available after Initialize. DesignData is
		/// deserialized from it.
		/// </summary>
		public static JObject AppDesign { get; private set; }

		public static DesignData DesignData { get; private set; } 

		/// <summary>
		/// Created when StaticDesigner's static fields are initialized, so DesignerSupport's font
		/// sizes come from the platform at that moment. DesignData's setters use it during
		/// deserialization.
		/// </summary>
		public static readonly DesignerSupport Support = new DesignerSupport();

		public static readonly DesignerPlatform OnPlatform = new DesignerPlatform();

		/// <summary>
		/// Both files use the same name pattern; only the platform file may add an idiom suffix. A
		/// null main application project skips both files.
		/// </summary>
		public static bool Initialize(String jsonName = null, String path = "Config.json")
        {

			Logger.Instance.Debug("Initialize StaticDesigner");

			var anMain = StaticConfig.MainApplicationProject;
			if (anMain != null)
			{
				if (String.IsNullOrWhiteSpace(jsonName))
				{
					// Example: package name "com.shop" and namespace "Shop" give
					// "Shop.Config.json.com.shop-Design.json".
					jsonName = StaticConfig.BuildPackageName;
				}

				String namespaceString = $"{anMain.Namespace}.{path}.{jsonName}-Design.json";
				Stream configStream = anMain.Assembly.GetManifestResourceStream(namespaceString);

				if (configStream == null)
				{
					Logger.Instance.Error($"\n\n------------------------------------------------------------------------------------------------------------------------------------\nMissing configuration file '{namespaceString}', check file properties => Build Action := Embedder Resource\n------------------------------------------------------------------------------------------------------------------------------------", false);
				}
				else // DEFAULT VALUES FROM THE SHARED PROJECT
				{
					try
					{
						using (StreamReader sr = new StreamReader(configStream))
						using (JsonTextReader reader = new JsonTextReader(sr))
						{
							// A missing or unparsable shared file leaves AppDesign unchanged; a later
							// platform file is then used on its own.
							AppDesign = (JObject)JObject.ReadFrom(reader);
						}
					}
					catch (Exception exParser)
					{
						Logger.Instance.Error($"Error parsing json file '{namespaceString}'", exParser, false);
					}
				}

				// IDIOM PLATFORM DETAIL SETTING
				var detail = "";
				var anDetail = StaticConfig.PlatformApplicationProject;
				if (anDetail != null)
				{
					// Any exception while reading the flag is swallowed and the suffix stays
					// empty, so the unsplit file name is used.
					try
					{
						if (StaticConfig.ConfigData.App.ConfigDesignIdiomSplit)
						{
							if (Device.Idiom == TargetIdiom.Phone)
							{
								detail = "-Phone";
							}
							else if (Device.Idiom == TargetIdiom.Tablet)
							{
								detail = "-Tablet";
							}
							else
							{
								detail = "-Phone";
							}
						}
					}
					catch (Exception) { }

					// Example: platform namespace "Shop.Droid" on a tablet with splitting enabled
					// gives "Shop.Droid.Config.json.com.shop-Tablet-Design.json".
					namespaceString = $"{anDetail.Namespace}.{path}.{jsonName}{detail}-Design.json";
					configStream = anDetail.Assembly.GetManifestResourceStream(namespaceString);

					if (configStream == null)
					{
						Logger.Instance.Error($"\n\n------------------------------------------------------------------------------------------------------------------------------------\nMissing configuration file '{namespaceString}', check file properties => Build Action := Embedder Resource\n------------------------------------------------------------------------------------------------------------------------------------", false);
					}
					else // CUSTOM VALUES FROM THE PLATFORM PROJECT
					{
						try
						{
							using (StreamReader sr = new StreamReader(configStream))
							using (JsonTextReader reader = new JsonTextReader(sr))
							{
								var overrideConfigDevice = (JObject)JObject.ReadFrom(reader);
								// Platform values override shared ones. Merge replaces scalar
								// properties, merges nested objects recursively, and with Union
								// appends only array items not already present. Example: shared
								// {"Name":"A","Grid":{"SeparatorColor":"Gray"}} merged with
								// {"Grid":{"SeparatorColor":"Black"}} keeps Name "A" and sets
								// SeparatorColor to "Black".
								if (AppDesign == null)
									AppDesign = overrideConfigDevice;
								else
									AppDesign.Merge(overrideConfigDevice, new JsonMergeSettings
									{
										MergeArrayHandling = MergeArrayHandling.Union
									});
							}

						} 
						catch (Exception exParser)
						{
							Logger.Instance.Error($"Error parsing json file '{namespaceString}'", exParser, false);
						}
					}
				}
			}



			// Reached when neither file was read. The alert's action ends the app through the
			// platform helper, and the method returns false.
			if (AppDesign == null)
			{
				UserDialogs.Instance.Alert(new AlertConfig()
					.SetTitle(nameof(StaticDesigner))
					.SetMessage("Not valid configuration design file found: EXIT!")
					.SetAction(() =>
					{
						DependencyService.Get<IPlatformHelper>().KillApplication();
					}));

				return false;
			}

			// The conversion runs DesignData's string setters, which turn each color string into a
			// Color through Support.
			DesignData = AppDesign.ToObject<DesignData>();

			Logger.Instance.Debug("StaticDesign inizialization with success!");
			return true;
		}

		/// <summary>
		/// These accessors read DesignData and its App or Grid sections, so each one needs the
		/// section it reads to be present in the merged JSON.
		/// </summary>
		public static string AppName => DesignData.Name;

		public static Color TextColorFirst => DesignData.App.ConvertedFirstTextColor;

		public static double TextFontSizeFirst => DesignData.App.ConvertedFirstTextFontSize;


		public static Color TextColorLabel => DesignData.App.ConvertedLabelTextColor;

		public static double TextFontSizeLabel => DesignData.App.ConvertedLabelTextFontSize;

		public static Color TextColorPlaceholder => DesignData.App.ConvertedPlaceholderTextColor;

		public static Color TextColorLink => DesignData.App.ConvertedLinkTextColor;

		public static Color TextColorDisabled => DesignData.App.ConvertedDisabledTextColor;

		public static Color TextColorError => DesignData.App.ConvertedErrorTextColor;

		public static double TextFontSizeError => DesignData.App.ConvertedErrorTextFontSize;

		public static Color MainMenuTextColor => DesignData.App.ConvertedMainMenuTextColor;

		public static Color MainMenuIconColor => DesignData.App.ConvertedMainMenuIconColor;

		public static Color LineColor => DesignData.App.ConvertedLineColor;

		public static Color ActionIconPDFColor => DesignData.ConverteActionIconPDFColor;
		
		public static Color ActionIconDefaultColor => DesignData.ConverteActionIconDefaultColor;

		public static Color ActionIconDangerColor => DesignData.ConverteActionIconDangerColor;

		public static Color ActionIconPrimaryColor => DesignData.ConverteActionIconPrimaryColor;

		public static Color ActionIconNeutralColor => DesignData.ConverteActionIconNeutralColor;

		public static Color ActionIconSuccessColor => DesignData.ConverteActionIconSuccessColor;

		public static Color AccentColor => DesignData.App.ConvertedAccentColor;

		public static Color WindowsBackgroundColor => DesignData.App.ConvertedWindowsBackgroundColor;

		public static Color PrimaryColor => DesignData.App.ConvertedPrimaryColor;

		public static Color PrimaryTextColor => DesignData.App.ConvertedPrimaryTextColor;

		public static Color LeftMenuTextColor => DesignData.App.ConvertedLeftMenuTextColor;

		public static double LeftMenuTextFontSize => DesignData.App.ConvertedLeftMenuTextFontSize;

		public static Color LeftMenuIconColor => DesignData.App.ConvertedLeftMenuIconColor;

		public static double EntryHeigthRequest => DesignData.App.ConvertedEntryHeigthRequest;

		public static Color SplashBackgroundColor => DesignData.App.ConvertedSplashBackgroundColor;

		public static Color GridSeparatorColor => DesignData.Grid.ConvertedSeparatorColor;
	}

	[Preserve(AllMembers = true)]
	public class DesignerSupport
	{
		/// <summary>
		/// Named sizes for Label on the current platform, read once when this instance is created.
		/// FontSizeDefault is also the fallback for unparsable font sizes.
		/// </summary>
		public double FontSizeDefault { get; private set; } = Device.GetNamedSize(NamedSize.Default, typeof(Label));

		public double FontSizeMicro { get; private set; } = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

		public double FontSizeSmall { get; private set; } = Device.GetNamedSize(NamedSize.Small, typeof(Label));

		public double FontSizeMedium { get; private set; } = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

		public double FontSizeLarge { get; private set; } = Device.GetNamedSize(NamedSize.Large, typeof(Label));

		public ButtonStandardDesigner ButtonDesigner => ButtonStandardDesigner.Instance;

		/// <summary>
		/// Xamarin.Forms type converters, reused for every conversion. They parse invariant-culture
		/// strings such as hex colors.
		/// </summary>
		private ColorTypeConverter colorConverter = new ColorTypeConverter();

		private FontSizeConverter fontSizeConverter = new FontSizeConverter();

		private FontTypeConverter fontTypeConverter = new FontTypeConverter();

		// Obtem a cor a partir de uma string
		internal Color ConvertToValidColor(String value, Color _default)
		{
			// Blank input returns the caller's fallback. A string the converter rejects is logged
			// and returns Fuchsia. Example: "#FF0000" parses to red, "" returns _default, and
			// "reddish" returns Fuchsia.
			if (String.IsNullOrWhiteSpace(value)) return _default;

			try
			{
				return (Color)colorConverter.ConvertFromInvariantString(value);
			}
			catch (Exception e)
			{
				Logger.Instance.Error($"Error converting color value '{value}'", e, false);

				return Color.Fuchsia;
			}
		}

		internal Color? ConvertToValitColorNullable(String value)
		{
			// Works like the method above, but blank input returns null, so an unset color stays
			// distinguishable from a set one. Unparsable input still gives Fuchsia.
			if (String.IsNullOrWhiteSpace(value)) return null;

			try
			{
				return (Color)colorConverter.ConvertFromInvariantString(value);
			}
			catch (Exception e)
			{
				Logger.Instance.Error($"Error converting Color value '{value}'", e, false);

				return Color.Fuchsia;
			}
		}

		// Obtem il valore del font a partire da una stringhe
		internal double ConvertToValidFontSize(String value, double _default)
		{
			// Blank input gives _default and unparsable text gives FontSizeDefault. Numeric text
			// such as "14" gives 14.
			if (String.IsNullOrWhiteSpace(value)) return _default;

			try
			{
				return (double)fontSizeConverter.ConvertFromInvariantString(value);
			}
			catch (Exception e)
			{
				Logger.Instance.Error($"Error converting FontSize value '{value}'", e, false);

				return FontSizeDefault;
			}
		}

		// Ottiene il tipo di font a partire da una stringa
		internal Font? ConvertToValitFontTypeNullable(String value)
		{
			// Unlike the color conversions, both blank and unparsable input give null here.
			if (String.IsNullOrWhiteSpace(value)) return null;

			try
			{
				return (Font)fontTypeConverter.ConvertFromInvariantString(value);
			}
			catch (Exception e)
			{
				Logger.Instance.Error($"Error converting Font value '{value}'", e, false);

				return null;
			}
		}

		/// <summary>
		/// Segment inserted between the namespace and the file name by the image helpers below.
		/// </summary>
		public const string IMAGE_RESOURCE_BASE = "Resources.Images";

		/// <summary>
		/// Example: main namespace "Shop" and "logo.png" give resource
		/// "Shop.Resources.Images.logo.png" in the main assembly.
		/// </summary>
		public ImageSource GetImageFromAppResource(String resourceName, Boolean check = false)
		{
			return GetImageFromResource(StaticConfig.MainApplicationProject.Namespace, $"{IMAGE_RESOURCE_BASE}.{resourceName}", StaticConfig.MainApplicationProject.Assembly, check);
		}

		public ImageSource GetImageFromModuleResource(String _namespace, String resourceName, Assembly assembly, Boolean check = false)
		{
			return GetImageFromResource(_namespace, $"{IMAGE_RESOURCE_BASE}.{resourceName}", assembly, check);
		}

		/// <summary>
		/// Takes the namespace and assembly from the given type, so the image resource must sit
		/// under that type's namespace in that type's assembly.
		/// </summary>
		public ImageSource GetImageFromModuleResource(String resourceName, Type type, Boolean check = false)
		{
			return GetImageFromResource(type.GetTypeInfo().Namespace, $"{IMAGE_RESOURCE_BASE}.{resourceName}", type.GetTypeInfo().Assembly, check);
		}

		public ImageSource GetImageFromResource(String _namespace, String resourceName, Assembly assembly, Boolean check = false)
		{
			String _resourceName = $"{_namespace}.{resourceName}";
			// With check, the name is compared exactly against the assembly's manifest names. On
			// no match, debug builds log every resource name and the error placeholder image is
			// returned. Without check, the source is created unverified.
			if (check)
			{
				foreach (string item in assembly.GetManifestResourceNames())
				{
					// Only an exact manifest name matches.
					if (_resourceName == item)
						return ImageSource.FromResource(_resourceName, assembly);
				}
				if (StaticConfig.IsDebug) StaticDesigner.Support.PrintResourceName(assembly);
				return DefaultResourceCatalogue.Instance.ErrorPlaceholder;
			}
			else
				return ImageSource.FromResource(_resourceName, assembly);
		}

		/// <summary>
		/// The name is used as a complete manifest resource name, with no namespace or segment
		/// prefix added.
		/// </summary>
		public ImageSource GetImageFromResource(String resourceName, Assembly assembly, Boolean check = false)
		{
			return ImageSource.FromResource(resourceName, assembly);
		}

		public void PrintResourceName(Assembly assembly = null)
		{
			// A null argument lists this class's own assembly.
			if (assembly == null) assembly = this.GetType().GetTypeInfo().Assembly;
			Logger.Instance.Debug("Get embedded resources for assembly: " + assembly.FullName);
			foreach (string resource in assembly.GetManifestResourceNames())
			{
				Logger.Instance.Debug("Found resource: " + resource);
			}
			Logger.Instance.Debug("------------------------------------\n");
		}
	}

	public class DesignerPlatform
	{
		/// <summary>
		/// Cached platform designer. A null lookup result is not cached, so the service is
		/// requested again on the next access.
		/// </summary>
		IStaticDesignerPlatform _staticDesignerPlatform = null;

		internal DesignerPlatform()
		{
		}

		public IStaticDesignerPlatform Designer
		{
			get
			{
				if (_staticDesignerPlatform == null)
					_staticDesignerPlatform = DependencyService.Get<IStaticDesignerPlatform>();

				return _staticDesignerPlatform;
			}
		}

		/// <summary>
		/// Resolves the platform designer on first use and tells it to run its completion action.
		/// </summary>
		public void InizializeComplete()
		{
			Designer.CompleteAction();
		}
	}

}
