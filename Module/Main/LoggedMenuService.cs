/*
 * Defines the home menu module as a cached grid-layout menu page. The constructor turns on caching
 * and sets an empty initializer with dynamic run options. Configurator supplies the grid's look:
 * three columns, no page padding, thin cell spacing, and colours and font size taken from
 * StaticDesigner.
 */
using MobileFramework.Config;
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Utility;
using MobileFramework.Forms.StandardPage.GridLayoutMenu;
using MobileFramework.Localization;
using Module.Resources;
using System.Collections.Generic;
using Xamarin.Forms;
namespace Module.Main
{

    public class LoggedMenuService : GridLayoutMenuModuleBase
    {
        public static readonly string NAME = "app-home";

        public LoggedMenuService()
            : base(typeof(MobileFramework.Forms.StandardPage.GridLayoutMenu.GridLayoutPage), NAME, typeof(Module.Resources.Localization))
        {
            UseCache = true;
            // Initialize adds no actions to the chain it receives.
            SetupModuleStarter = new AppModuleStarter(typeof(Module.Resources.Localization))
            {
                Initialize = (IList<System.Action<ActionChainController>> list) =>
                {
                },
                RunOptions = new DinamicRunModuleOptions()
            };

        }

        public override GridLayoutOptions Configurator
        {
            get
            {
                // A new options object is built on every read, so the translated empty-menu
                // message and the designer values are fetched again each time the getter runs.
                var opt = new GridLayoutOptions()
                {
                    EmptyMenuMessage = I18n.Translate("MESSAGE_EMPTY_MENU"),
                    GridColumns = 3,

                    // Spessori l'impostazione del layout della pagina
                    ContentPagePaddingTop = 0,
                    ContentPagePaddingBottom = 0,
                    ContentPagePaddingLeft = 0,
                    ContentPagePaddingRight = 0,

                    // Spessore interno alle cells
                    CellRowSpacing = 2,
                    CellColumnSpacing = 2,

                    // Margini cells
                    CellPaddingBottom = 1,
                    CellPaddingLeft = 1,
                    CellPaddingRight = 1,
                    CellPaddingTop = 1,
                    PicturePaddingLeft = 10,
                    PicturePaddingRight = 10,
                    PictureVerticalAlignment = LayoutAlignment.Center,                
                    IconColor = StaticDesigner.PrimaryColor,

                    LabelVerticalAlignment = LayoutAlignment.Center,
                    LabelTextColor = StaticDesigner.MainMenuTextColor,
                    LabelFontSize = StaticDesigner.DesignData.App.ConvertedMainMenuTextFontSize,                   
                    BoxShow = false
                };
                // Only the outer container padding depends on the device: a tablet gets 10 left
                // and right and 4 top and bottom, a phone gets 1 and 2, and every other setting is
                // shared.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    opt.MenuContainerPaddingTop = 4;
                    opt.MenuContainerPaddingBottom = 4;
                    opt.MenuContainerPaddingLeft = 10;
                    opt.MenuContainerPaddingRight = 10;
                }
                else
                {
                    opt.MenuContainerPaddingTop = 2;
                    opt.MenuContainerPaddingBottom = 2;
                    opt.MenuContainerPaddingLeft = 1;
                    opt.MenuContainerPaddingRight = 1;
                }
               
                return opt;
            }
        }

    }
}
