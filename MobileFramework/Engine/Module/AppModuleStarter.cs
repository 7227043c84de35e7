/*
 * Action chain used to start a module, carrying its options, its run-time options and the type
 * that sets the local localization coordinate for the module.
 */
using MobileFramework.Engine.Utility;
using MobileFramework.Forms.StandardPage;
using MobileFramework.Localization;
using System;
using Xamarin.Forms;

namespace MobileFramework.Engine.Module
{
    public class AppModuleStarter : ActionChain
    {
        public AppModuleStarter(Type localLocalizationCoordinateType) : base()
        {
            LocalLocalizationCoordinateType = localLocalizationCoordinateType;
        }


        public AppModuleOptions Options { get; set; }
        public DinamicRunModuleOptions RunOptions { get; set; }
        public Type LocalLocalizationCoordinateType { get; set; }
        /// <summary>
        /// Both branches pass the stored type to I18n; they differ only in the log line, so a null
        /// type is logged as a reset.
        /// </summary>
        public void ChangeLocalLocalizationCoordinate()
        {
            if (LocalLocalizationCoordinateType != null)
            {
                I18n.ChangeLocalLocalizationCoordinate(LocalLocalizationCoordinateType);
                Logger.Instance.Info($"Changed local localization coordinate to {{{TranslateExtension.LocalLocalizationCoordinate}}}");
            }
            else
            {
                I18n.ChangeLocalLocalizationCoordinate(LocalLocalizationCoordinateType);
                Logger.Instance.Info($"Resetted local localization coordinate");
            }
        }
    }
}
