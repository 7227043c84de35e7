/*
 * Options given to a module, adding run-time options to the shared key and map store.
 */
namespace MobileFramework.Engine.Module
{
    public class AppModuleOptions : ModuleOptionsBase
    {
        public AppModuleOptions() : base()
        {
        }

        public DinamicRunModuleOptions RunOptions { get; set; }
    }
}
