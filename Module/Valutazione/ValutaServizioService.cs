/*
 * Registers the rating module under NAME, with ValutaServizioPage as its start page.
 */
using Module.Resources;
using MobileFramework.Engine.Module;

namespace Module.Valutazione
{
    public class ValutaServizioService : AppModuleBase
    {
        public static readonly string NAME = "app-valutaServizio";

        public ValutaServizioService() : base(typeof(ValutaServizioPage), NAME)
        {
            // The starter is given the Localization type and an empty Initialize step.
            this.SetupModuleStarter = new AppModuleStarter(typeof(Localization))
            {
                Initialize = list =>
                {
                }
            };
        }
    }
}
