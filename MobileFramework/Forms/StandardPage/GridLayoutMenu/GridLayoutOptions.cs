/*
 * Settings bag for the grid menu. GridLayoutPage gets one from its module's
 * IGridLayoutConfigurator and hands it to GridMenuDesigner.BuildGridMenu when the page appears.
 * The properties cover page and container padding, cell spacing and padding, the picture, the
 * label, and an optional box shape. Each has a settable default.
 */
using MobileFramework.Engine.Authentication;
using Xamarin.Forms;
using XFShapeView;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using MobileFramework.Config;
using MobileFramework.Engine.Module;

namespace MobileFramework.Forms.StandardPage.GridLayoutMenu
{
    public class GridLayoutOptionsCell
    {
    }

    public class GridLayoutOptions
    {
        /// <summary>
        /// Columns per row, three by default.
        /// </summary>
        public int GridColumns { get; set; } = 3;
        public string EmptyMenuMessage { get; set; }
        public Color BackgroundColor { get; set; } = Color.Transparent;

        public double ContentPagePaddingTop { get; set; }
        public double ContentPagePaddingBottom { get; set; }
        public double ContentPagePaddingLeft { get; set; }
        public double ContentPagePaddingRight { get; set; }

        /// <summary>
        /// The two Apply flags default to true, while every other bool here defaults to false.
        /// </summary>
        public bool ContentPagePaddingApply { get; set; } = true;

        public double MenuContainerPaddingTop { get; set; }
        public double MenuContainerPaddingBottom { get; set; }
        public double MenuContainerPaddingLeft { get; set; }
        public double MenuContainerPaddingRight { get; set; }

        public bool MenuContainerPaddingApply { get; set; } = true;

        public double CellRowSpacing { get; set; }
        public double CellColumnSpacing { get; set; }

        public double CellPaddingTop { get; set; }
        public double CellPaddingBottom { get; set; }
        public double CellPaddingLeft { get; set; }
        public double CellPaddingRight { get; set; }

        /// <summary>
        /// Nullable, unlike the other colors, so a consumer can tell "not set" (null, the default)
        /// from an explicit color.
        /// </summary>
        public Color? CellBackgroundColor { get; set; }

        /// <summary>
        /// Left at the default LayoutAlignment value, Start, whereas the label defaults to End.
        /// </summary>
        public LayoutAlignment PictureVerticalAlignment { get; set; }
        public double PicturePaddingLeft { get; set; } = 5;
        public double PicturePaddingRight { get; set; } = 5;
        public Color IconColor { get; set; } = Color.Aquamarine;

        /// <summary>
        /// The initializer runs for each instance, so every new options object takes whatever
        /// FontSizeDefault holds at construction time.
        /// </summary>
        public double LabelFontSize { get; set; } = StaticDesigner.Support.FontSizeDefault;
        public bool LabelShow { get; set; } = true;
        public double LabelMarginLeft { get; set; } = 1;
        public double LabelMarginRight { get; set; } = 1;
        public FontAttributes LabelFontAttributes { get; set; }
        public Color LabelTextColor { get; set; } = Color.Brown;
        public LayoutAlignment LabelVerticalAlignment { get; set; } = LayoutAlignment.End;
        public bool LabelToUpper { get; set; }

        /// <summary>
        /// Box drawing is off by default, and the shape type, corner radius and border width below
        /// start at zero or the enum's zero value.
        /// </summary>
        public bool BoxShow { get; set; }
        public ShapeType BoxShapeType { get; set; }
        public Color BoxBorderColor { get; set; } = Color.Red;
        public Color BoxOuterBackgroundColor { get; set; } = Color.Transparent;
        public float BoxCornerRadius { get; set; }
        public float BoxBorderWidth { get; set; }

        /// <summary>
        /// Like every padding and spacing value here without an initializer, box padding starts at
        /// 0.
        /// </summary>
        public double BoxPaddingTop { get; set; }
        public double BoxPaddingBottom { get; set; }
        public double BoxPaddingLeft { get; set; }
        public double BoxPaddingRight { get; set; }
    }
}
