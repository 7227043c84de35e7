// Stands in for the Plugin.Geolocator package. The stand-in device has no position source, and
// says so: geolocation is not available, there is no last known position, and asking for one fails.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new GeolocatorImplementation();
    }

    class GeolocatorImplementation : IGeolocator
    {
        public double DesiredAccuracy { get; set; } = 100;
        public bool IsGeolocationAvailable => false;
        public bool IsGeolocationEnabled => false;

        public Task<Position> GetLastKnownLocationAsync()
        {
            return Task.FromResult<Position>(null);
        }

        /// <summary>
        /// The timeout, token and includeHeading arguments are ignored and the task is faulted at
        /// once, whereas Plugin.Geolocator waits for a fix from the platform's location service.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            var tcs = new TaskCompletionSource<Position>();
            tcs.SetException(new NotSupportedException("This device has no position source"));
            return tcs.Task;
        }
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        /// <summary>In meters.</summary>
        double DesiredAccuracy { get; set; }
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        Task<Position> GetLastKnownLocationAsync();
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }

    public class Position
    {
        public double Accuracy { get; set; }
        public double Altitude { get; set; }
        public double AltitudeAccuracy { get; set; }
        public double Heading { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Speed { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
