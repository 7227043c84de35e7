using MobileFramework.Forms.StandardPage.MasterDetail;
using System;

namespace MobileFramework.Engine.Module
{
    /// <summary>
    ///Service with a page to start applicaton module with selection list 
    /// </summary>
    public abstract class MasterDetailModuleBase : AppModuleBase, IMasterDetailConfigurator
    {
        /// <summary>
        /// The root page is always MasterDetailRootPage, configured by the given options.
        /// </summary>
        public MasterDetailModuleBase(MasterdetailOptions options, String name) : base(typeof(MasterDetailRootPage), name)
        {
            this.Configurator = options;
        }

        /// <summary>
        /// Settable only inside this assembly.
        /// </summary>
        public MasterdetailOptions Configurator { get; internal set; }
    }

}
