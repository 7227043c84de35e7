/*
 * Gathers device and app identity: three device ids and a registration time come from the app
 * dictionary table. Any that are missing are generated and written back. Model, platform, OS and
 * app version come from CrossDeviceInfo, Xamarin.Forms Device and the platform helper. The
 * constructor resolves the platform helper first, because the load step reads it. It then blocks
 * until the load continuation has run, so the properties are filled when construction returns.
 */
using System;
using System.Linq;
using MobileFramework.Config;
using MobileFramework.Database.Managers;
using MobileFramework.Forms.Utility.ListView;
using MobileFramework.OnPlatform;
using MobileFramework.OnPlatform.DeviceInfo;
using MobileFramework.Utility;
using Plugin.DeviceInfo;
using Xamarin.Forms;
using MobileFramework.Database.Structure.v1;

namespace MobileFramework.Engine
{

    public class AppDeviceInfo : ObservableListItem
    {
        private string deviceId;
        private string deviceIdGenerated;
        private string deviceIdTechnology;


        private IPlatformHelper platformHelper;
        private const string AZURETAG = "DID";

        public DateTimeUTC Registration { get; private set; }
        public int TargetIdiom { get; private set; }

        public string Model { get; private set; }
        public string Manufacturer { get; private set; }
        public string DeviceName { get; private set; }
        public bool Simulator { get; private set; }
        public int TargetPlatform { get; private set; }
        public string RuntimePlatform { get; private set; }
        public Version OSVersion { get; private set; }

        public string OSVersionToString => OSVersion != null ? OSVersion.ToString() : "";

        internal AppDeviceInfo(AppDictionaryTableManager appDictionaryDatabaseManager)
        {

            platformHelper = DependencyService.Get<IPlatformHelper>();
            // The load step overwrites this value, either with the stored "device.tech.id" or,
            // when that is missing, with the same platform value upper-cased.
            deviceIdTechnology = platformHelper.GetDeviceIdCustom;

            Display = DependencyService.Get<IDisplay>();

            _autoRecovery(appDictionaryDatabaseManager);
        }

        public string GetDeviceId => deviceId;
        public string GetDeviceIdRandom => deviceIdGenerated;
        public string DeviceUUId => deviceIdTechnology;
        /// <summary>
        /// Example: TargetPlatform 2 and technology id "AB12" give "DID:2:AB12".
        /// </summary>
        public string AzureDeviceUUIdTag => AZURETAG + ":" + TargetPlatform + ":" + deviceIdTechnology;
        public string AppVersion { get; private set; }
        public int AppVersionNumber { get; private set; }
        /// <summary>
        /// Example: version "1.2" with number 5 in a debug build gives "1.2 (5) debug"; a number of
        /// 0 or less drops the bracketed part.
        /// </summary>
        public string AppVersionInfo => AppVersion + (AppVersionNumber > 0 ? " " + "(" + AppVersionNumber + ")" : "") + (StaticConfig.IsDebug ? " debug" : "");
        public IDisplay Display { get; private set; }

        /// <summary>
        /// Runs the dictionary query, fills the fields in a continuation, and Wait blocks the
        /// caller until that continuation ends. A faulted query, or duplicate keys that make
        /// ToDictionary throw, surfaces from Wait as an AggregateException.
        /// </summary>
        internal void _autoRecovery(AppDictionaryTableManager appDictionaryDatabaseManager)
        {

            appDictionaryDatabaseManager.GetDeviceInfoListAsync().ContinueWith((x) =>
            {
                var d = x.Result.ToDictionary(i => i.Key, i => i.Value);
                var updateList = new System.Collections.Generic.List<AppDictionaryEntity>();

                // Each id follows the same pattern: TryGetValue sets the field to null when the
                // key is absent. An absent or an empty stored value is then replaced by a new one
                // and queued as an entity under the same key.
                d.TryGetValue("device.id", out deviceId);
                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = CrossDeviceInfo.Current.Id;
                    updateList.Add(new AppDictionaryEntity("device.id", deviceId, "device"));
                }

                d.TryGetValue("device.generated.id", out deviceIdGenerated);
                if (string.IsNullOrEmpty(deviceIdGenerated))
                {
                    deviceIdGenerated = CrossDeviceInfo.Current.GenerateAppId();
                    updateList.Add(new AppDictionaryEntity("device.generated.id", deviceIdGenerated, "device"));
                }

                d.TryGetValue("device.tech.id", out deviceIdTechnology);
                if (string.IsNullOrEmpty(deviceIdTechnology))
                {
                    deviceIdTechnology = platformHelper.GetDeviceIdCustom.ToUpper();
                    updateList.Add(new AppDictionaryEntity("device.tech.id", deviceIdTechnology, "device"));
                }

                d.TryGetValue("device.registration", out string deviceRegistration);
                Registration = DateTimeUTC.Parse(deviceRegistration);
                // Registration counts as missing when Parse returns null; the current time then
                // becomes the registration and is queued for storing.
                if (Registration == null)
                {
                    Registration = DateTimeUTC.Now;
                    updateList.Add(new AppDictionaryEntity("device.registration", Registration, "device"));
                }

                // The insert is started but not awaited, so the new rows may not be written yet
                // when the constructor returns. Nothing is inserted when every value was already
                // stored.
                if (updateList.Count > 0)
                    appDictionaryDatabaseManager.InsertAllAsync(updateList);

                var crossDeviceInfo = CrossDeviceInfo.Current;

                // On a real device, a non-blank hardware machine string from the platform helper
                // is preferred over CrossDeviceInfo's model. Otherwise the CrossDeviceInfo model
                // is used and Simulator is set to true.
                if (crossDeviceInfo.IsDevice)
                {
                    Model = string.IsNullOrWhiteSpace(platformHelper.GetHarwareMachine) ? crossDeviceInfo.Model : platformHelper.GetHarwareMachine;
                    Simulator = false;
                }
                else
                {
                    Model = crossDeviceInfo.Model;
                    Simulator = true;
                }
                Manufacturer = crossDeviceInfo.Manufacturer;
                DeviceName = crossDeviceInfo.DeviceName;


                TargetPlatform = Config.StaticInfo.TargetPlatform;
                RuntimePlatform = Device.RuntimePlatform;

                OSVersion = CrossDeviceInfo.Current.VersionNumber;

                TargetIdiom = (int)Device.Idiom;
                AppVersion = platformHelper.AppVersion;
                AppVersionNumber = platformHelper.AppVersionNumber;
                
            }).Wait();

        }

    }

}
