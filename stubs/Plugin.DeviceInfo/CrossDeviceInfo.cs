// Stands in for the Plugin.DeviceInfo package: the phone's identity. The device stand-in sets
// CrossDeviceInfo.Current, usually to a DeviceInfoImplementation filled with its own values.
using System;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        static IDeviceInfo current;

        public static IDeviceInfo Current
        {
            get { return current ?? throw new InvalidOperationException("CrossDeviceInfo.Current is not set: the device must supply it"); }
            set { current = value; }
        }
    }

    public class DeviceInfoImplementation : IDeviceInfo
    {
        public string Id { get; set; }
        public bool IsDevice { get; set; }
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public string DeviceName { get; set; }
        public Version VersionNumber { get; set; }

        /// <summary>A new unique id on every call.</summary>
        public string GenerateAppId()
        {
            return Guid.NewGuid().ToString();
        }
    }
}

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Id { get; }
        bool IsDevice { get; }
        string Model { get; }
        string Manufacturer { get; }
        string DeviceName { get; }
        Version VersionNumber { get; }
        string GenerateAppId();
    }
}
