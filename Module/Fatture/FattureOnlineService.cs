/*
 * Registers the app module that opens FatturaOnlinePage under the key in NAME; FattureViewModel
 * reaches that page by navigating to a new instance of this service.
 */
using System;
using System.Collections.Generic;
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Utility;
using MobileFramework.Forms;
using Xamarin.Forms;

namespace Module.Fatture
{
    public class FattureOnlineService : AppModuleBase
    {
        /// <summary>
        /// Module key, passed to the base constructor together with the page type.
        /// </summary>
        public static readonly string NAME = "app-fatturaOnline";

        public FattureOnlineService() : base(typeof(FatturaOnlinePage), NAME)
        {
            // The starter draws its localized strings from Resources.Localization.
            SetupModuleStarter = new AppModuleStarter(typeof(Resources.Localization))
            {
                Initialize = delegate(IList<Action<ActionChainController>> list)
                {
                }
            };
        }
    }
}
