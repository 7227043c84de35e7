/*
 * Run-time module options, with the shared store plus an obsolete localization type.
 */
using System;

namespace MobileFramework.Engine.Module
{
    public class DinamicRunModuleOptions : ModuleOptionsBase
    {
        public DinamicRunModuleOptions()
        {
        }

        [Obsolete]
        public Type LocalLocalizationCoordinateOfPreviousModule { get; set; }
    }
}
