/*
 * Styles a Xamarin.Forms Button from one of the StaticDesigner.DesignData presets, setting each
 * visual property through a Check helper. Every Apply* wrapper picks a preset and hands it to
 * Apply. Apply sets each property from the preset when the preset has a usable value. When it
 * doesn't, and the flag is set, it reads the same property from ButtonDefault instead. One shared
 * instance is reachable through Instance.
 */
using Xamarin.Forms;
using MobileFramework.Config;
using MobileFramework.Config.Design;

namespace MobileFramework.Forms.Utility.Designer
{
    public class ButtonStandardDesigner
    {
        /// <summary>
        /// The constructor is private, so this property is the only way to obtain a designer.
        /// </summary>
        public static ButtonStandardDesigner Instance { get; } = new ButtonStandardDesigner();

        private ButtonStandardDesigner() { }

        public void ApplyDefault(Button button)
        {
            // Passes false, so a value missing from ButtonDefault leaves that button property
            // unchanged; there is no second preset to fall back to.
            Apply(button, StaticDesigner.DesignData.ButtonDefault, false);
        }

        public void ApplyDanger(Button button)
        {
            Apply(button, StaticDesigner.DesignData.ButtonDanger, true);
        }

        public void ApplyNeutral(Button button)
        {
            Apply(button, StaticDesigner.DesignData.ButtonNeutral, true);
        }

        public void ApplyPrimary(Button button)
        {
            Apply(button, StaticDesigner.DesignData.ButtonPrimary, true);
        }

        public void ApplySuccess(Button button)
        {
            Apply(button, StaticDesigner.DesignData.ButtonSuccess, true);
        }

        public void Apply(Button button, DesignDataButton design, bool useDefaultIfNull)
        {
            // A null preset leaves the button untouched, including any fallback to ButtonDefault.
            if (design == null) return;
            var _default = StaticDesigner.DesignData.ButtonDefault;

            // Each block follows the same pattern: set the property from the preset, otherwise
            // (only when useDefaultIfNull is true) run the lambda that tries ButtonDefault. For
            // example, ApplyDanger with BorderRadius null and a default radius of 8 gives
            // CornerRadius 8. A BorderRadius of -1 also gives 8, because Check.Int treats
            // negatives as missing.
            Check.Color(design.ConvertedBorderColor,
                x => button.BorderColor = x,
                useDefaultIfNull,
                () => Check.Color(_default.ConvertedBorderColor,
                d => button.BorderColor = d));

            Check.Int(design.BorderRadius,
                x => button.CornerRadius = x,
                useDefaultIfNull,
                () => Check.Int(_default.BorderRadius,
                d => button.CornerRadius = d));

            Check.Double(design.BorderWidth,
                x => button.BorderWidth = x,
                useDefaultIfNull,
                () => Check.Double(_default.BorderWidth,
                d => button.BorderWidth = d));

            Check.Color(design.ConvertedBackgroundColor,
                x => button.BackgroundColor = x,
                useDefaultIfNull,
                () => Check.Color(_default.ConvertedBackgroundColor,
                d => button.BackgroundColor = d));

            Check.Color(design.ConvertedTextColor,
                x => button.TextColor = x,
                useDefaultIfNull,
                () => Check.Color(_default.ConvertedTextColor,
                d => button.TextColor = d));

            // The composite Font is assigned before the separate attributes, family and size. Any
            // of those present in the preset are therefore the values left on the button
            // afterwards.
            Check.Font(design.ConvertedTextFont,
                x => button.Font = x,
                useDefaultIfNull,
                () => Check.Font(_default.ConvertedTextFont,
                d => button.Font = d));

            Check.FontAttributes(design.TextFontAttributes,
                x => button.FontAttributes = x,
                useDefaultIfNull,
                () => Check.FontAttributes(_default.TextFontAttributes,
                d => button.FontAttributes = d));

            Check.FontFamily(design.TextFontFamily,
                x => button.FontFamily = x,
                useDefaultIfNull,
                () => Check.FontFamily(_default.TextFontFamily,
                d => button.FontFamily = d));

            Check.Double(design.ConvertedTextFontSize,
                x => button.FontSize = x,
                useDefaultIfNull,
                () => Check.Double(_default.ConvertedTextFontSize,
                d => button.FontSize = d));

            // Centering goes together with an applied width so the requested width is kept rather
            // than stretched. HorizontalOptions is changed only when some width, from the preset
            // or the default, is actually set.
            Check.Double(design.WidthRequest,
                x =>
                {
                    button.HorizontalOptions = LayoutOptions.Center;
                    button.WidthRequest = x;
                },
                useDefaultIfNull,
                () => Check.Double(_default.WidthRequest,
                d =>
                {
                    button.HorizontalOptions = LayoutOptions.Center;
                    button.WidthRequest = d;
                }));

            // Same as the width block: VerticalOptions becomes Center only when a height is
            // actually applied.
            Check.Double(design.HeightRequest,
                x =>
                {
                    button.VerticalOptions = LayoutOptions.Center;
                    button.HeightRequest = x;
                },
                useDefaultIfNull,
                () => Check.Double(_default.HeightRequest,
                d =>
                {
                    button.VerticalOptions = LayoutOptions.Center;
                    button.HeightRequest = d;
                }));

            Check.Thickness(design.ConvertedMargin,
                x => button.Margin = x,
                useDefaultIfNull,
                () => Check.Thickness(_default.ConvertedMargin,
                d => button.Margin = d));
        }
    }
}
