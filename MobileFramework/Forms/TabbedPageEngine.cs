/*
 * Tabbed page base with the same appearance lifecycle as the content page engine. On each
 * appearance it reapplies the page's localization coordinate and, when UseSafeAreaInsets is set,
 * rebuilds padding from the first-appearance padding and safe-area insets. It runs
 * OnAppearingFirstTime once, after base.OnAppearing.
 */
using MobileFramework.Engine;
using MobileFramework.Localization;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MobileFramework.Forms
{
	public class TabbedPageEngine : FormsPlugin.Iconize.IconTabbedPage
	{
		private bool firstOnAppearing = true;


		protected LocalizationCoordinate PageLocalizationCoordinate { get; set; }

		protected bool OneOnAppearingInvoked { get; set; }

		protected Thickness OriginalPadding { get; private set; }
		protected Thickness SafeAreaInsets { get; private set; }

		protected bool UseSafeAreaInsets { get; set; } = true;

		protected int OnAppearingCount { get; private set; }


		public readonly AppEngine appEngine = AppEngine.Instance;

		public TabbedPageEngine()
		{
		}

		protected override void OnAppearing()
		{
			if ( firstOnAppearing )
			{
				firstOnAppearing = false;
				Engine.Logger.Instance.Debug("First OnAppearing for page " + this.GetType().Name);
				// Captured once, so later padding set here is always relative to the padding the
				// page had before its first appearance.
				OriginalPadding = this.Padding;
				SafeAreaInsets = this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();
			}

			OnAppearingCount++;

			// The first appearance adopts the coordinate current in TranslateExtension; later
			// appearances push that stored coordinate again, so returning to the page restores its
			// localization.
			if (PageLocalizationCoordinate == null)
			{
				PageLocalizationCoordinate = TranslateExtension.LocalLocalizationCoordinate;
				MobileFramework.Localization.I18n.ChangeLocalLocalizationCoordinateOnAppearing(TranslateExtension.LocalLocalizationCoordinate);
				Engine.Logger.Instance.Info("Changed local localization coordinate to {" + TranslateExtension.LocalLocalizationCoordinate + "} (OnAppearing first)");
			}
			else
			{
				MobileFramework.Localization.I18n.ChangeLocalLocalizationCoordinateOnAppearing(PageLocalizationCoordinate);
				Engine.Logger.Instance.Info("Changed local localization coordinate to {" + TranslateExtension.LocalLocalizationCoordinate + "} (OnAppearing)");
			}
			base.OnAppearing();
			AppEngine.PlatformSwitch(() =>
			{

				if (UseSafeAreaInsets)
				{
					var padding = new Thickness(
						OriginalPadding.Left + SafeAreaInsets.Left,
						OriginalPadding.Top + SafeAreaInsets.Top,
						OriginalPadding.Right + SafeAreaInsets.Right,
						OriginalPadding.Bottom + SafeAreaInsets.Bottom);
					this.Padding = padding;
				}

			});
			// Runs after base.OnAppearing; clearing OneOnAppearingInvoked in a subclass makes it
			// run again on the next appearance.
			if (!OneOnAppearingInvoked)
			{
				OneOnAppearingInvoked = true;
				OnAppearingFirstTime();
				Engine.Logger.Instance.Debug("Execute OnAppearingFirstTime action or page " + this.GetType().Name);
			}
		}

		/// <summary>
		/// Empty hook for subclasses, called once per page unless OneOnAppearingInvoked is reset.
		/// </summary>
		protected virtual void OnAppearingFirstTime()
		{

		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

		}
	}
}
