/*
 * Device and app facts from the platform: advertising id and tracking flag, custom device id, app
 * version string and number, package name, hardware name, and the current and app assemblies, plus
 * a method to kill the app.
 */
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;

namespace MobileFramework.OnPlatform
{
    public partial interface IPlatformHelper
    {
        string GetAdvertisingIdentifier { get; }
        bool IsAdvertisingTrackingEnabled { get; }
        string GetDeviceIdCustom { get; }
        string AppVersion { get; }
        int AppVersionNumber { get; }
        string GetPackageName { get; }
        string GetHarwareMachine { get; }
        void KillApplication();

        Assembly GetCurrentAssembly { get; }

        List<Assembly> GetAppAssemblies {get;}
    }
}
