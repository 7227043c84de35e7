using MobileFramework.Engine.Module;
using MobileFramework.OnPlatform;
using System;
using Xamarin.Forms;

namespace Module.Browser
{
    /// <summary>
    /// A browser service.
    /// </summary>
    /// <seealso cref="MobileFramework.Engine.Module.AppModuleBase" />
    /// <seealso cref="MobileFramework.Engine.Module.ILockRootPageOpen" />
    public abstract class BrowserService : AppModuleBase, ILockRootPageOpen
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserService" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="url">The URL.</param>
        public BrowserService(string name, string url) : base(typeof(MobileFramework.Forms.StandardPage.Dummy), name)
        {
            // A starter with a null localization type switches to no module resources; the module
            // only serves to launch the browser.
            SetupModuleStarter = new AppModuleStarter(null);
            OnBeforeOpenRootPage = new Action<AppModuleOptions>((options) =>
            {
                // The launch helper is resolved on each selection, so the platform implementation
                // registered with DependencyService at that time is used.
                DependencyService.Get<ILaunchHelper>().OpenDefaultBrowser(url);
            });
        }

        /// <summary>
        /// Get or set, if this page as root page can not be open if another one is open
        /// </summary>
        public bool LockRootPageOpen { get => true; set { } }
    }
}
