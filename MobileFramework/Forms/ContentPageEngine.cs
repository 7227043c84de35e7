/*
 * Base content page that, on each appearance, pushes the page's own localization coordinate back
 * to I18n. It then recomputes its padding from the padding and safe-area insets captured at its
 * first appearance, and runs the OnAppearingFirstTime hook once. Back navigation goes through the
 * shared AppEngine navigation: the hardware back button defers to BackButtonAction, and OnGoBack
 * checks the optional CanGoBack condition before going back.
 */
using System;
using MobileFramework.Engine;
using MobileFramework.Localization;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MobileFramework.Forms
{
	public class ContentPageEngine: ContentPage
	{
		private bool firstOnAppearing = true;
		/// <summary>
		/// Null until the first appearance, when it takes the coordinate then current in
		/// TranslateExtension; later appearances push this stored value back to I18n.
		/// </summary>
		protected LocalizationCoordinate PageLocalizationCoordinate { get; set; }

		/// <summary>
		/// Kept apart from firstOnAppearing and settable by subclasses, so a subclass can set it to
		/// false to make OnAppearingFirstTime run again on the next appearance.
		/// </summary>
		protected bool OneOnAppearingInvoked { get; set; }

		protected int OnAppearingCount { get; private set; } 

		protected Thickness OriginalPadding { get; private set; }
		protected Thickness SafeAreaInsets { get; private set; }

		protected bool UseSafeAreaInsets { get; set; } = true;

		public static readonly BindableProperty EnableBackButtonOverrideProperty =
			BindableProperty.Create(nameof(EnableBackButtonOverride), typeof(bool), typeof(ContentPageEngine), true);


		public readonly AppEngine appEngine = AppEngine.Instance;


		public string BackIcon { get; set; } = "backios.png";

		public ContentPageEngine()
		{
		}

		protected override void OnAppearing()
		{
			if ( firstOnAppearing)
			{
				firstOnAppearing = false;
				Engine.Logger.Instance.Debug("First OnAppearing for page " + this.GetType().Name);

				OriginalPadding = this.Padding;
				SafeAreaInsets = this.On<iOS>().SafeAreaInsets();
			}
			OnAppearingCount++;
			if (PageLocalizationCoordinate == null)
			{
				PageLocalizationCoordinate = TranslateExtension.LocalLocalizationCoordinate;
				I18n.ChangeLocalLocalizationCoordinateOnAppearing(TranslateExtension.LocalLocalizationCoordinate);
				Engine.Logger.Instance.Info("Changed local localization coordinate to {" + TranslateExtension.LocalLocalizationCoordinate + "} (OnAppearing first)");
			}
			else
			{
				I18n.ChangeLocalLocalizationCoordinateOnAppearing(PageLocalizationCoordinate);
				Engine.Logger.Instance.Info("Changed local localization coordinate to {" + TranslateExtension.LocalLocalizationCoordinate + "} (OnAppearing)");

			}
			base.OnAppearing();
			AppEngine.PlatformSwitch(() =>
			{

				if (UseSafeAreaInsets)
				{
					// Built from the captured original padding rather than the current padding, so
					// repeated appearances do not stack the insets: original (10,0,10,0) plus
					// insets (0,44,0,34) always gives (10,44,10,34).
					var padding = new Thickness(
						OriginalPadding.Left + SafeAreaInsets.Left,
						OriginalPadding.Top + SafeAreaInsets.Top,
						OriginalPadding.Right + SafeAreaInsets.Right,
						OriginalPadding.Bottom + SafeAreaInsets.Bottom);
					this.Padding = padding;
				}
				
			});
			if (!OneOnAppearingInvoked)
			{
				OneOnAppearingInvoked = true;
				OnAppearingFirstTime();
				Engine.Logger.Instance.Debug("Execute OnAppearingFirstTime action or page " + this.GetType().Name);
			}
		}

		protected virtual void OnAppearingFirstTime()
		{

		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

		}
		public void GoBack()
		{
			appEngine.Navigation.GoBack(false);
		}

		public void GoBackToRoot()
		{
			appEngine.Navigation.GoBackToRoot();
		}


		/// <summary>
		/// Back button handling is delegated to the navigation
		/// </summary>
		/// <returns>true backbutton is disable, false  is enabled</returns>
		protected override bool OnBackButtonPressed()
		{
			// The navigation decides; in Xamarin.Forms, returning true marks the press as handled
			// and stops the default back behaviour.
			return appEngine.Navigation.BackButtonAction();
		}
		/// <summary>
		/// Is enabled OnGoBack method ( backPressed )
		/// </summary>
		public virtual bool EnableBackButtonOverride
		{
			get => (bool)GetValue(EnableBackButtonOverrideProperty);
			set => SetValue(EnableBackButtonOverrideProperty, value);
		}

		public void OnGoBack()
		{
			Engine.Logger.Instance.Debug("Invoke OnGoBack method on page " + this.GetType().Name);
			bool back = true;
			// With no condition set the page always goes back; otherwise CanGoBack is evaluated on
			// every call.
			if ( CanGoBack != null)
			{
				back = CanGoBack();
			}
			Engine.Logger.Instance.Debug("CanGoBack = " + back);
			if ( back)
			{
				appEngine.Navigation.GoBack(false);
			}


		}

		/// <summary>
		/// Set condition checked in OnGoBack method each time 
		/// </summary>
		public virtual Func<bool> CanGoBack
		{
			// The getter is private, so other classes can only assign the condition, and only this
			// class reads it.
			private get;set;
		}
	}
}
