/*
 * Contract an app implements at startup. It exposes its configuration assembly and user-info
 * controller, and fills in the module mapping and hamburger menu it is handed.
 */
using MobileFramework.DataController;
using System.Reflection;
using Xamarin.Forms;

namespace MobileFramework.Engine
{
    public interface IAppStartable
    {
        Assembly AppConfigAssembly { get; }

        void Initialize();
        void ApplicationMapping(ModuleMapping moduleMapping);
        void DefineHamburgerMenu(HamburgerMenu hamburgerMenu);
        CustomUserInfoDataControllerBase CustomInfoUtenteController { get; }
    }
}
