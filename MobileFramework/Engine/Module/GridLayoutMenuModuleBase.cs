/*
 * Abstract module whose subclasses supply grid layout options through Configurator. When a
 * localization type is given, the constructor switches the I18n local localization coordinate at
 * construction time and logs the new value.
 */
using System;
using MobileFramework.Engine;
using MobileFramework.Localization;
using Xamarin.Forms;
using MobileFramework.Forms.StandardPage.GridLayoutMenu;
using MobileFramework.Forms.StandardPage;

namespace MobileFramework.Engine.Module
{
    /// <summary>
    ///Service with a page to start applicaton module with selection list 
    /// </summary>
    public abstract class GridLayoutMenuModuleBase : AppModuleBase, IGridLayoutConfigurator
    {
        public abstract GridLayoutOptions Configurator { get; }

        public GridLayoutMenuModuleBase(Type rootType, String name, Type localizationType=null) : base(rootType, name)
        {
            //Changes localization coordinate
            if (localizationType != null)
            {
                I18n.ChangeLocalLocalizationCoordinate(localizationType);
                Logger.Instance.Info($"Changed local localization coordinate to {{{TranslateExtension.LocalLocalizationCoordinate}}}");
            }
        }

    }
}
