/*
 * Action chain for starting a page; it adds only a parameterless constructor.
 */
using MobileFramework.Engine.Utility;
using MobileFramework.Forms.StandardPage;
using Xamarin.Forms;

namespace MobileFramework.Engine.PageNavigation
{
    public class PageStarter : ActionChain
    {
        public PageStarter() : base()
        {
        }
    }
}
