/*
 * Registers the complaint module as "app-richiesteReclami", opening RichiesteReclamiPage with the
 * module's Localization resources and an initializer that does nothing.
 */
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using Module.Resources;

namespace Module.Richieste
{
    public class RichiesteReclamiService : AppModuleBase
    {
        public static readonly string NAME = "app-richiesteReclami";

        public RichiesteReclamiService() : base(typeof(RichiesteReclamiPage), NAME)
        {
            SetupModuleStarter = new AppModuleStarter(typeof(Localization))
            {
                Initialize = list => { }
            };
        }
    }
}
