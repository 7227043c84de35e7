/*
 * Contract for an app module. It opens and disposes its root page and reports whether that page
 * exists. It carries starter, options and picture settings, and returns its config for a given
 * default namespace.
 */
using MobileFramework.Config.Module;
using MobileFramework.Engine.Picture;
using Xamarin.Forms;

namespace MobileFramework.Engine.Module
{
    public interface IAppModule
    {
        Page OpenRootPage();

        bool ForceNavigationIfMainPage { get; set; }

        bool IsRootPageCreated { get; }

        AppModuleStarter SetupModuleStarter { get; set; }

        AppModuleOptions AppOptions { get; set; }

        void DisposeRootPage();

        string Name { get; }

        IPicture Picture { get; set; }

        AppModuleConfig GetModuleConfig(string defaultNamespace);
    }
}
