/*
 * Placeholder module whose root page type is always NotImplemented; its constructors choose the
 * name and the options, with "sys-dummy" as the default name.
 */
using MobileFramework.Config.Module;
using MobileFramework.Engine.Module;
using MobileFramework.Forms.StandardPage;
using System;

namespace MobileFramework.Engine.Module
{
    public class DummyService : AppModuleBase
    {
        /// <summary>
        /// The cast selects the options constructor, so AppOptions stays null here.
        /// </summary>
        public DummyService() : this((AppModuleOptions)null) { }
        public DummyService(AppModuleOptions option) : base(typeof(NotImplemented), "sys-dummy", option) { }
        public DummyService(String appModuleName, AppModuleOptions option) : base(typeof(NotImplemented), appModuleName, option) { }
        /// <summary>
        /// Goes through the two-argument base constructor, which supplies empty options.
        /// </summary>
        public DummyService(String appModuleName) : base(typeof(NotImplemented), appModuleName) { }
    }
}
