/*
 * Builds a tappable menu of square cells inside a page's StackLayout from a list of menu nodes.
 * BuildGridMenu resets the placement cursor, clears MainContainer, and works out the column and
 * row counts. It then calls _calculateDimension, which turns option multipliers into sizes based
 * on padUi, creates MainGrid and adds it. AddCell places nodes row by row, building each view with
 * _buildGridElement and attaching a tap that sends a GridCellInfo to vm.GridElementCommand. The
 * sizing fields, Rows, Columns and MainGrid are state shared across these calls, so cells can only
 * be added after a build has sized the grid.
 */
using System;
using System.Collections.Generic;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Authentication;
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Picture;
using MobileFramework.Forms.Renderer;
using MobileFramework.Forms.StandardPage.GridLayoutMenu;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Localization;
using MobileFramework.OnPlatform.DeviceInfo;
using Xamarin.Forms;
using XFShapeView;

namespace MobileFramework.Forms.Utility.Designer
{
    public class GridMenuDesigner<TPage>
        where TPage : Page
    {
        readonly IDisplay display;
        /// <summary>
        /// Base unit for every padding, spacing, radius and border: 0.7% of the drawable grid
        /// width. For example, a width of 900 gives 6.3, and an option multiplier of 2 gives 12.6.
        /// </summary>
        double padUi;
        /// <summary>
        /// Holds the page padding plus the menu container padding. Their left and right parts are
        /// subtracted from the available width when cells are sized.
        /// </summary>
        double menu_padding_top, menu_padding_bottom, menu_padding_left, menu_padding_right;
        double main_cell_width, main_cell_height;
        double main_row_spacing, main_col_spacing;
        double cell_padding_left, cell_padding_right, cell_padding_top, cell_padding_bottom;
        double image_padding_left, image_padding_right;
        double label_margin_left, label_margin_right;
        double detail_cell_row1_height, detail_cell_row2_height;
        double box_padding_left, box_padding_right, box_padding_top, box_padding_bottom;
        float box_corner_radius, box_border_width;

        public readonly ContentPage ContentPage;
        public readonly StackLayout MenuContainer;
        public readonly StackLayout MainContainer;
        public readonly GridMenuViewModelBase<TPage> vm;
        GridLayoutOptions options;

        /// <summary>
        /// Side length of each cell picture. Width and height are equal and are recomputed on every
        /// build.
        /// </summary>
        public double PictureWidth { get; private set; }
        public double PictureHeight { get; private set; }

        /// <summary>
        /// top cell counter
        /// </summary>
        int top = 0;
        /// <summary>
        /// left cell counter
        /// </summary>
        int left = -1;
        /// <summary>
        /// Set by _calculateDimension. Rows and Columns bound the placement cursor used by the
        /// positionless AddCell.
        /// </summary>
        public int Rows { get; private set; }
        public int Columns { get; private set; }
        public Grid MainGrid { get; private set; }

        public GridMenuDesigner(ContentPage pageContainer, StackLayout menuContainer, StackLayout mainContainer, GridMenuViewModelBase<TPage> vieModel)
        {
            ContentPage = pageContainer;
            MenuContainer = menuContainer;
            MainContainer = mainContainer;
            vm = vieModel;
            display = DependencyService.Get<IDisplay>();
            // padUi is captured once here. Every later dimension is a multiple of this value.
            padUi = display.DrawableGridWidth * 0.007;
        }

        public void BuildGridMenu(List<MobileMenuNode> elements, GridLayoutOptions layoutOptions = null)
        {
            if (layoutOptions == null)
            {
                // No options means a GridLayoutOptions with its own defaults.
                layoutOptions = new GridLayoutOptions();
            }
            options = layoutOptions;
            // The cursor starts at column -1 so the first positionless AddCell moves it to column
            // 0, row 0.
            top = 0 ;
            left = -1 ;
            // Child must be removed
            MainContainer.Children.Clear();

            // An empty list returns before the column count is used as a divisor, where it would
            // be 0. It shows only the optional message, if it has text, and creates no grid.
            if (elements.Count == 0)
            {
                if (!string.IsNullOrWhiteSpace(options.EmptyMenuMessage))
                {
                    _showEmptyInfo();
                }
                return;
            }

            // Columns are capped at the element count, and rows are the rounded-up quotient. For
            // example, 7 elements with 3 grid columns give col 3 and row 2; since 6 < 7, row
            // becomes 3. With 2 elements, col is 2 and row is 1.
            int col = (elements.Count < options.GridColumns) ? elements.Count : options.GridColumns;
            int row = elements.Count / col;
            if (row * col < elements.Count) row++;

            // specific dimension
            int? width = null;
            // With fewer elements than GridColumns, the grid keeps the cell size of a full row by
            // using only those columns' share of the width. For example, 900 / 3 * 2 = 600 for two
            // elements.
            if (elements.Count < options.GridColumns)
            {
                width = (display.DrawableGridWidth / options.GridColumns) * elements.Count;
            }

            Logger.Instance.Debug("Define menu grid: columns = " + col + ", rows = " + row);
            _calculateDimension(row, col, options, width);

            // Elements are placed in list order, left to right, then top to bottom, through the
            // cursor AddCell.
            foreach (var elem in elements)
            {
                AddCell(elem.Code,
                        elem.AppModuleName,
                        PictureBase.Parse(elem.ResourceName),
                        elem.Label);
            }
        }

        /// <summary>
        /// Uses the cell padding fields as they currently stand. On an empty build
        /// _calculateDimension has not run, so these are the values from the previous build, or
        /// zero before any build.
        /// </summary>
        private void _showEmptyInfo()
        {
            StackLayout cellContainer = new StackLayout()
            {
                Padding = new Thickness(cell_padding_left, cell_padding_top, cell_padding_right, cell_padding_bottom),
                Margin = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };

            TwoLineLabel label = new TwoLineLabel()
            {
                Text = options.EmptyMenuMessage,
                FontSize = options.LabelFontSize,
                FontAttributes = options.LabelFontAttributes,
                VerticalOptions = _decodeLayoutAlignment(options.LabelVerticalAlignment),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0,10,0,10)
            };

            cellContainer.Children.Add(label);

            MainContainer.Children.Add(cellContainer);
        }

        /// <summary>
        /// Returns the ShapeView when BoxShow is set, otherwise the bare StackLayout. In box mode,
        /// the cell padding becomes the box margin. The inner stack is padded by the border width
        /// plus the box padding so the picture and label sit inside the border.
        /// </summary>
        View _buildGridElement(IPicture picture, string text, Color? textColor = null)
        {
            // define images
            ShapeView box = null;
            StackLayout cellContainer = null;
            if (options.BoxShow)
            {
                box = new ShapeView()
                {
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    Padding = 0,
                    Margin = new Thickness(cell_padding_left,
                        cell_padding_top, cell_padding_right,
                        cell_padding_bottom),
                    ShapeType = options.BoxShapeType,
                    CornerRadius = box_corner_radius,
                    BorderWidth = box_border_width,
                    BorderColor = options.BoxBorderColor,
                    Content = cellContainer = new StackLayout()
                    {
                        Margin = 0,
                        Padding = new Thickness(box_border_width + box_padding_left,
                                          box_border_width + box_padding_top,
                                          box_border_width + box_padding_right,
                                          box_border_width + box_padding_bottom)
                    }
                };
                // The cell colour fills the shape itself. BoxOuterBackgroundColor paints the area
                // around the shape within the cell.
                if (options.CellBackgroundColor != null)
                {
                    box.Color = options.CellBackgroundColor.Value;
                }
                box.BackgroundColor = options.BoxOuterBackgroundColor;
            }
            else {
                cellContainer = new StackLayout()
                {
                    Padding = new Thickness(cell_padding_left, cell_padding_top, cell_padding_right, cell_padding_bottom),
                    Margin = 0,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill
                };
                if (options.CellBackgroundColor != null)
                {
                    cellContainer.BackgroundColor = options.CellBackgroundColor.Value;
                }
            }

            // A missing picture becomes a DummyPicture so Paint always receives one.
            if (picture == null)
            {
                picture = new DummyPicture();
            }
            // Painted at the square size computed by _calculateDimension and tinted with
            // IconColor.
            var image = PictureSupport.Instance.Paint(picture, PictureWidth, PictureHeight, options.IconColor);
            cellContainer.Children.Add(image);

            if (options.LabelShow)
            {
                // A colour passed by the caller takes precedence over the configured label colour.
                if (textColor == null)
                {
                    textColor = options.LabelTextColor;
                }
                if (options.LabelToUpper)
                {
                    text = text.ToUpper();
                }

                TwoLineLabel label = new TwoLineLabel()
                {
                    Text = text,
                    TextColor = textColor.Value,
                    FontSize = options.LabelFontSize,
                    FontAttributes = options.LabelFontAttributes,
                    VerticalOptions = _decodeLayoutAlignment(options.LabelVerticalAlignment),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(label_margin_left, 0, label_margin_right, 0),
                };
                cellContainer.Children.Add(label);
            }

            if (box != null) return box;
            return cellContainer;
        }

        /// <summary>
        /// Maps each alignment to its Expand variant so the label can take the vertical space left
        /// below the picture. Any other value yields Start.
        /// </summary>
        LayoutOptions _decodeLayoutAlignment(LayoutAlignment value)
        {
            switch (options.LabelVerticalAlignment)
            {
                case LayoutAlignment.Start:
                    return LayoutOptions.StartAndExpand;
                case LayoutAlignment.Center:
                    return LayoutOptions.CenterAndExpand;
                case LayoutAlignment.End:
                    return LayoutOptions.EndAndExpand;
                case LayoutAlignment.Fill:
                    return LayoutOptions.FillAndExpand;
                default:
                    return LayoutOptions.Start;
            }
        }

        private void _calculateDimension(int rowNum, int colNum, GridLayoutOptions options, int? width = null)
        {
            Rows = rowNum;
            Columns = colNum;

            // Page padding is always added into menu_padding_*, so it reduces the cell width even
            // when ContentPagePaddingApply is false and it is not set on the page.
            menu_padding_top = padUi * options.ContentPagePaddingTop;
            menu_padding_bottom = padUi * options.ContentPagePaddingBottom;
            menu_padding_left = padUi * options.ContentPagePaddingLeft;
            menu_padding_right = padUi * options.ContentPagePaddingRight;
            if (options.ContentPagePaddingApply)
            {
                ContentPage.Padding = new Thickness(menu_padding_left, menu_padding_top, menu_padding_right, menu_padding_bottom);
            }

            double container_padding_top = padUi * options.MenuContainerPaddingTop;
            double container_padding_bottom = padUi * options.MenuContainerPaddingBottom;
            double container_padding_left = padUi * options.MenuContainerPaddingLeft;
            double container_padding_right = padUi * options.MenuContainerPaddingRight;
            if (options.MenuContainerPaddingApply)
            {
                MenuContainer.Padding = new Thickness(container_padding_left, container_padding_top, container_padding_right, container_padding_bottom);
            }
            // Container padding is accumulated onto the page padding so both are subtracted from
            // the width below.
            menu_padding_top += container_padding_top;
            menu_padding_bottom += container_padding_bottom;
            menu_padding_left += container_padding_left;
            menu_padding_right += container_padding_right;

            main_col_spacing = padUi * options.CellColumnSpacing;
            main_row_spacing = padUi * options.CellRowSpacing;

            // Cell width is (width - left/right padding - gaps) / columns. For example, width 900
            // and padUi 6.3, with page padding multipliers of 1 on each side, column spacing 1 and
            // 3 columns, gives (900 - 12.6 - 12.6) / 3 = 291.6.
            if (width == null) width = display.DrawableGridWidth;

            // ui-element = height or width of grid cell
            main_cell_width =
                (width.Value - (menu_padding_left + menu_padding_right) - (main_col_spacing * (colNum - 1))) / colNum;
            // Cells are square: the height copies the width.
            main_cell_height = main_cell_width;

            cell_padding_top = padUi * options.CellPaddingTop;
            cell_padding_bottom = padUi * options.CellPaddingBottom;
            cell_padding_left = padUi * options.CellPaddingLeft;
            cell_padding_right = padUi * options.CellPaddingRight;

            image_padding_left = padUi * options.PicturePaddingLeft;
            image_padding_right = padUi * options.PicturePaddingRight;

            box_padding_top = padUi * options.BoxPaddingTop;
            box_padding_bottom = padUi * options.BoxPaddingBottom;
            box_padding_left = padUi * options.BoxPaddingLeft;
            box_padding_right = padUi * options.BoxPaddingRight;
            box_corner_radius = (float)(padUi * options.BoxCornerRadius);
            box_border_width = (float)(padUi * options.BoxBorderWidth);

            label_margin_left = padUi * options.LabelMarginLeft;
            label_margin_right = padUi * options.LabelMarginRight;

            // The picture is the cell width less the picture padding, and less the border and box
            // padding when a box is drawn. For example, 291.6 - 6.3 - 6.3 = 279 without a box.
            PictureWidth = main_cell_width - (image_padding_left + image_padding_right);
            if (options.BoxShow)
            {
                PictureWidth -= (box_border_width + box_padding_left + box_padding_right);
            }
            PictureHeight = PictureWidth;

            detail_cell_row1_height = PictureHeight + (cell_padding_top + cell_padding_bottom);
            detail_cell_row2_height = main_cell_height - detail_cell_row1_height;

            // A new grid is created and appended on every call. BuildGridMenu clears MainContainer
            // first, so only the latest grid remains.
            MainGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // common
            MainGrid.Padding = 0;
            MainGrid.ColumnSpacing = main_col_spacing;
            MainGrid.RowSpacing = main_row_spacing;

            // Rows and columns get fixed absolute sizes, so the grid does not resize cells to fit
            // their content.
            for (int index = 0; index < rowNum; index++)
            {
                MainGrid.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(main_cell_height)
                });
            }
            for (int index = 0; index < colNum; index++)
            {
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(main_cell_width),
                });
            }

            MainContainer.Children.Add(MainGrid);

            MainContainer.BackgroundColor = options.BackgroundColor;
        }

        private View AddGestureRecognizers(
            View view, int left, int top,
            IAppModule appModule)
        {

            // The constructor takes row first, so the position is passed as (top, left).
            GridCellInfo cell = new GridCellInfo(top, left, appModule);
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer()
            {
                Command = vm.GridElementCommand,
                CommandParameter = cell
            };

            view.GestureRecognizers.Add(tapGestureRecognizer);
            return view;
        }

        /// <summary>
        /// Add an item and attempt to be in the best cell
        /// </summary>
        /// <param name="appModuleName">the application module for menu</param>
        /// <param name="picture">the picture image</param>
        /// <param name="title">the menu text</param>
        /// <param name="color">An optional color for picture</param>
        /// <returns>Return true if cell is scaled</returns>
        public bool AddCell(string resourceName,
            string appModuleName,
            IPicture picture,
            string title = null,
            Color? color = null)
        {
            // Advances the cursor and wraps at Columns. With 3 columns, successive calls give
            // (left, top) = (0,0), (1,0), (2,0), (0,1).
            left++;
            if (left >= this.Columns)
            {
                top++;
                left = 0;
            }

            // Once top reaches Rows, the cell is not added: an error is logged and the result is
            // false. The cursor stays advanced, so every later call fails the same way. True means
            // the cell was placed.
            if (top >= this.Rows)
            {
                Logger.Instance.Error($"Too many cell in grid ({Rows},{Columns})", false);
                return false;
            }

            this.AddCell(resourceName,
                appModuleName,
                picture,
                left, top,
                title,
                color);
            return true;
        }

        /// <summary>
        /// Add cell to the grid
        /// </summary>
        /// <param name="resourceLabel"> this label corresponds a command function or a application name</param>
        /// <param name="picture">the image for graphical interface</param>
        /// <param name="left">Position within a grid</param>
        /// <param name="top">Position within a grid</param>
        /// <param name="title">The optional title</param>
        /// <param name="color">An optional color for picture</param>
        public void AddCell(string resourceLabel,
            string appModuleName,
            IPicture picture,
            int left, int top,
            string title = null,
            Color? color = null)
        {
            if (string.IsNullOrEmpty(title))
            {
                // Without a title, the label is the translation of resourceLabel. BuildGridMenu
                // passes the node's Code here and its Label as the title.
                title = I18n.Translate(resourceLabel);
            }

            var appModule = AppEngine.Instance.ModuleMapping.GetModule(appModuleName);
            // A picture defined on the module replaces the one passed in.
            if (appModule.Picture != null)
            {
                picture = appModule.Picture;
            }

            var gridElement = AddGestureRecognizers(
                this._buildGridElement(picture, title, color),
                left, top, appModule);

            // Grid.Children.Add takes the column (left) before the row (top).
            this.MainGrid.Children.Add(
                gridElement,
                left,
                top);
        }
    }

    /// <summary>
    /// Immutable payload sent as the tap command parameter, identifying the tapped cell's row,
    /// column and module.
    /// </summary>
    public class GridCellInfo
    {
        public readonly int Row;
        public readonly int Column;
        public readonly IAppModule AppModule;

        public GridCellInfo(int row, int column, 
            IAppModule appModule)
        {
            this.Row = row;
            this.Column = column;
            this.AppModule = appModule;
        }
    }
}
