/*
 * Platform-specific hooks: a completion action and status-bar setup on a NavigationPage.
 */
using Xamarin.Forms;

namespace MobileFramework.Config
{
    public interface IStaticDesignerPlatform
    {
        void CompleteAction();

        void SetupStatusBar(NavigationPage page);
    }
}
