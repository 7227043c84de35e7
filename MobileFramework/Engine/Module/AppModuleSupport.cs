/*
 * Creates pages by reflection. The first overload looks for a constructor in a fixed order: one
 * that takes the service's runtime type, then one that takes that type and AppModuleOptions, then
 * one that takes only the options, and at last a parameterless one. The first match is used, so a
 * page with both service constructors gets the single-argument one. Any error is logged and thrown
 * again to the caller.
 */
using System;
using Xamarin.Forms;

namespace MobileFramework.Engine.Module
{
    public class AppModuleSupport
    {
        public static AppModuleSupport Instance { get; } = new AppModuleSupport();

        public Page OpenPageFromType(Type pageType, IAppModule service, AppModuleOptions options)
        {
            try
            {
                if (service != null)
                {
                    // Uses the service's runtime type, not IAppModule.
                    if (pageType.GetConstructor(new Type[] { service.GetType() }) != null)
                    {
                        Logger.Instance.Info("CreateInstance of ROOT page with service costructor");
                        return (Page)Activator.CreateInstance(pageType, new object[] { service });
                    }
                    if (pageType.GetConstructor(new Type[] { service.GetType(), typeof(AppModuleOptions)}) != null)
                    {
                        Logger.Instance.Info("CreateInstance of ROOT page with serviceand options costructor");
                        return (Page)Activator.CreateInstance(pageType, new object[] { service, options });
                    }
                }
                // Checked even when service is null.
                if (pageType.GetConstructor(new Type[] { typeof(AppModuleOptions) }) != null)
                {
                    Logger.Instance.Info("CreateInstance of ROOT page with options costructor");
                    return (Page)Activator.CreateInstance(pageType, new object[] { options });
                }
                Logger.Instance.Info("CreateInstance of ROOT page with default costructor");
                // A page with no parameterless constructor throws here; the catch logs and
                // rethrows it.
                return (Page)Activator.CreateInstance(pageType);
            }
            catch (Exception e)
            {
                Logger.Instance.Error(e.Message, false);
                throw e;
            }
        }
        /// <summary>
        /// Skips the constructor search and always uses the parameterless constructor.
        /// </summary>
        public Page OpenPageFromType(Type pageType)
        {
            try
            {
                Logger.Instance.Info("CreateInstance of ROOT page with default costructor");
                return (Page)Activator.CreateInstance(pageType);
            }
            catch (Exception e)
            {
                Logger.Instance.Error(e.Message, false);
                throw e;
            }
        }
    }
}
