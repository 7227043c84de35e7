using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MobileFramework.Engine
{
    public class GeolocatorManager
    {
        private static readonly GeolocatorManager _instance= new GeolocatorManager();

        public static GeolocatorManager Instance { get { return _instance; } }

        public GeoPosition LastPosition { get; private set; }
        readonly IGeolocator CurrentLocator;

        private GeolocatorManager()
        {
            CurrentLocator = CrossGeolocator.Current;
        }

        /// <summary>
        /// Plugin.Geolocator
        /// Check if geolocation services are available. On a local simulator on a PC, this would return false if you have no location services enabled.
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsGeolocationAvailable
        {
            get { return CrossGeolocator.Current.IsGeolocationAvailable; }
        }

        /// <summary>
        /// Plugin.Geolocator
        /// Get if you are allowed to get location info or not.
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsGeolocationEnabled
        {
            get { return CrossGeolocator.Current.IsGeolocationEnabled; }
        }

        /// <summary>
        /// Get position
        /// </summary>
        /// <param name="timeout">timeot in ms</param>
        /// <param name="desireAccuracy">desireAccuracy in meters</param>
        public async Task<GeoPosition> GetPositionAsync(int timeout = 50000, int desireAccuracy=50 )
        {
            try
            {
                // Setting accuracy on the shared locator also changes it for every other caller.
                CurrentLocator.DesiredAccuracy = desireAccuracy;

                var xamPosition = await CurrentLocator.GetLastKnownLocationAsync();
                if (xamPosition == null)
                {
                    xamPosition = await CurrentLocator.GetPositionAsync(TimeSpan.FromMilliseconds(timeout), null, false);
                }

                if (xamPosition != null)
                {
                    Logger.Instance.Info($"Update last geo position: ['{xamPosition.Latitude}','{xamPosition.Longitude}']");
                    LastPosition = new GeoPosition(xamPosition);
                }
            }
            catch (Exception)
            {
            }

            return LastPosition;
        }

    }

    public class GeoPosition
    {
        internal GeoPosition(Plugin.Geolocator.Abstractions.Position p)
        {
            Accuracy = p.Accuracy;
            Altitude = p.Altitude;
            AltitudeAccuracy = p.AltitudeAccuracy;
            Heading = p.Heading;
            Latitude = p.Latitude;
            Longitude = p.Longitude;
            Speed = p.Speed;
            Timestamp = p.Timestamp;
        }

        /// <summary>
        /// Horizontal accruacy
        /// This is in meters
        /// </summary>
        public double Accuracy { get; set; }

        /// <summary>
        /// In meters if available
        /// </summary>
        public double Altitude { get; set; }

        /// <summary>
        /// Vertical accuracy
        /// This is in meters
        /// </summary>
        public double AltitudeAccuracy { get; set; }

        /// <summary>
        /// Heading in which the device is traveling [0..359.9]
        /// </summary>
        public double Heading { get; set; }

        /// <summary>
        /// Latitude
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Longitude
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// Speed in meters per second if available
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// UTC Timestamp from location info
        /// </summary>
        public DateTimeOffset Timestamp { get; set; }

    }

}
