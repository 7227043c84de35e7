/*
 * Buffers analytics events in a local table and uploads them in batches, and separately posts
 * device and user information. RegisterAsync inserts one row per event. SendBufferDataAsync reads
 * rows dated before now, posts them as one request, and deletes them once the server accepts them.
 * Rows whose stored data cannot be converted are deleted without being sent. Initialize must
 * finish first, because it sets the table manager that sending uses and seeds BufferCount.
 * SendInProgress acts as a lock flag across the async continuations, and a successful device trace
 * releases a deferred push-notification action.
 */
using MobileFramework.Database.Managers;
using MobileFramework.Database.Structure.v1;
using MobileFramework.Engine.Analytics;
using MobileFramework.Http.Output.DTO;
using MobileFramework.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MobileFramework.Config;
using MobileFramework.OnPlatform.DeviceInfo;
using Xamarin.Forms.Internals;
using Device = MobileFramework.Engine.Analytics.Device;

namespace MobileFramework.Engine.Analytics {
    public class AnalyticsManager {
        private AppEngine appEngine;
        /// <summary>
        /// Set after the first successful device trace; nothing here sets it back to false.
        /// </summary>
        internal Boolean traceUserInformationFirstExecutionOk = false;
        private AnalyticsTableManager tableManager;
        /// <summary>
        /// At most one action waits for a successful trace; a later non-null action replaces it.
        /// </summary>
        internal Action pushNotificationUpdateRegistration = null;

        /// <summary>
        /// Seeded from the table count and incremented on each insert. Each send overwrites it with
        /// the number of rows read. Deletes do not decrease it.
        /// </summary>
        public int BufferCount { get; internal set; }

        public bool SendInProgress { get; internal set; }

        public AnalyticsManager(AppEngine appEngine) {
            this.appEngine = appEngine;
        }

        /// <summary>
        /// SendBufferDataAsync reads tableManager, so this must complete before any send.
        /// </summary>
        internal Task Initialize() {
            tableManager = appEngine.CoreTables.Analytics;
            return tableManager.CountAsync().ContinueWith(x => { BufferCount = x.Result; });
        }

        /// <summary>
        /// Method to send data in queue to statistics server
        /// </summary>
        public void SendBufferDataAsync(bool userules = false) {
            try {
                // A send already running makes this one a no-op, so two uploads never post the
                // same rows.
                if (SendInProgress) {
                    Logger.Instance.Warn("SendBufferDataAsync in progress: jump!");
                    return;
                }
                // Set before the async read. It is cleared in the POST callback whether or not the
                // post succeeds, when there is nothing to send, or when setting up the read
                // throws.
                SendInProgress = true;
                // Only rows dated before the current UTC time are read.
                tableManager.GetBufferDataBeforeTimestampAsync(DateTimeUTC.Now).ContinueWith(x1 => {
                    this.BufferCount = x1.Result.Count();//Make statistic update of data in local cache db
                    IList<AnalyticsEntity> list = x1.Result;
                    List<AnalyticsEntity> listToDelete = new List<AnalyticsEntity>();
                    TraceStatisticJsonRequest data = new TraceStatisticJsonRequest();
                    foreach (AnalyticsEntity item in list) {
                        try {
                            // Data is stored as a JSON string dictionary. A row that fails to
                            // convert is set aside for deletion, so it cannot fail every later
                            // batch too.
                            data.Stats.Add(new Statistic() {
                                Id = item.Id,
                                Type = item.EventType,
                                SubTypeCode = item.SubCodeType,
                                Metadata = item.Data != null ? JsonConvert.DeserializeObject<Dictionary<String, String>>(item.Data) : null,
                                EventUUId = item.EventUUId,
                                DateTime = DateTimeUTC.ToStringISO8601(item.Insert),
                                Username = item.Username
                            });
                        } catch (Exception ex) {
                            Logger.Instance.Error("Error build statistics http body: " + ex.Message);
                            listToDelete.Add(item);
                        }
                    }
                    // Send only if necessary
                    if (data.Stats.Count > 0) {
                        var request = appEngine.HttpRequest<EmptyOutputDTO>(GlobalServices.Instance.Url.StatsTrace);
                        request.DoPostAsync(data, result => {
                            //Check api result
                            if (result.IsValid) {
                                Logger.Instance.Info("Statistic data trace success!");
                                //Delete sent data from local database cache
                                Logger.Instance.Info("Deleting trasmitted stats data: " + data.Stats.Count + " records");
                                foreach (Statistic stat in data.Stats) {
                                    // Deletes by Id only, using an entity that carries nothing but
                                    // the Id.
                                    tableManager.DeleteAsync(new AnalyticsEntity { Id = stat.Id });
                                }
                            }
                            //Unlock
                            SendInProgress = false;
                        });
                    } else {
                        //Unlock
                        SendInProgress = false;
                    }
                    //Delete data with errors
                    Logger.Instance.Info("Deleting in error stats data: " + listToDelete.Count + " records");
                    // Runs right after the POST is started, without waiting for its result.
                    listToDelete.ForEach(x => {
                        tableManager.DeleteAsync(x);
                    });
                });
            } catch (Exception ex) {
                Logger.Instance.Error("Error send buffer statistic data", ex)
                    .TrackError("Error send buffer statistic data", ex);
                //Unlock
                SendInProgress = false;
            }
        }

        /// <summary>
        /// Does nothing when the analytics table is missing. Username is stored only while logged
        /// in, and the metadata is stored as JSON.
        /// </summary>
        public void RegisterAsync(TraceType type, string code = null, IDictionary<string, string> data = null) {
            if (appEngine.CoreTables.Analytics == null) return;
            //INSERT
            AnalyticsEntity analyticsEntity = new AnalyticsEntity {
                EventType = (int)type,
                SubCodeType = code,
                EventUUId = Guid.NewGuid().ToString(),
                Data = data != null ? JsonConvert.SerializeObject(data) : null,
                Username = appEngine.AuthService.IsLogged ? appEngine.AuthService.LastUsername : null
            };
            // ContinueWith runs whether or not the insert succeeded, so the count goes up in
            // either case.
            appEngine.CoreTables.Analytics.InsertAsync(analyticsEntity).ContinueWith(x => {
                BufferCount++;
            });
        }

        /// <summary>
        /// Builds the device and display description, and adds the user section only while logged
        /// in.
        /// </summary>
        public void TraceDeviceAndUserInformationAsync() {
            
            Logger.Instance.Info("Trace user information (Async)");
            AppDeviceInfo AppDeviceInfo = appEngine.DeviceInfo;
            IDisplay display = appEngine.DeviceInfo.Display;
            TraceUserInformationJsonRequest data = new TraceUserInformationJsonRequest() {
                Device = new Device() {
                    DeviceUUID = AppDeviceInfo.DeviceUUId,
                    Technology = appEngine.DeviceInfo.TargetPlatform ,
                    RuntimePlatform = AppDeviceInfo.RuntimePlatform,
                    Idiom = AppDeviceInfo.TargetIdiom,
                    Manufacturer = AppDeviceInfo.Manufacturer,
                    DeviceName = AppDeviceInfo.DeviceName,
                    DeviceModel = AppDeviceInfo.Model,
                    OSVersion = AppDeviceInfo.OSVersion.ToString(),
                    Simulator = AppDeviceInfo.Simulator,
                    AppVersion = AppDeviceInfo.AppVersion,
                    AppVersionNumber = AppDeviceInfo.AppVersionNumber,
                    Registration = AppDeviceInfo.Registration.ToStringRS3Framework()
                }
                , Display = new Display() {
                    Width = display.Width,
                    Height = display.Height,
                    Scale = display.Scale,
                    Xdpi = display.Xdpi > 0 ? display.Xdpi : (double?) null,
                    Ydpi = display.Ydpi > 0 ? display.Ydpi : (double?) null
                }
            };
            if (appEngine.IsLogged) {
                data.User = new User() {
                    Username = appEngine.AuthService.UserName,
                    LastLogin = appEngine.AuthService.LastLogin.ToStringRS3Framework()
                };
            }
            // Only a valid result sets the first-run flag and runs the deferred action. A failed
            // call leaves the action stored.
            appEngine.HttpRequest<EmptyOutputDTO>(GlobalServices.Instance.Url.TraceDeviceAndUserInformation).DoPostAsync(data, result => {
                if (result.IsValid) {
                    traceUserInformationFirstExecutionOk = true;
                    Logger.Instance.Info("User information trace success!");
                    //Check pending actions after trace user info
                    CheckAndSyncAfterTraceUserInformation(pushNotificationUpdateRegistration);
                }
            });
        }

        /// <summary>
        /// Runs the action now and clears the pending one once a trace has succeeded. Otherwise it
        /// stores a non-null action. Example: called with X before any trace, X is stored; after
        /// the trace succeeds, this runs again with X, runs it and clears the slot.
        /// </summary>
        public void CheckAndSyncAfterTraceUserInformation(System.Action action) {
            if (traceUserInformationFirstExecutionOk) {
                pushNotificationUpdateRegistration = null;
                if (action != null) {
                    action();
                }
            } else {
                if (action != null) {
                    pushNotificationUpdateRegistration = action;
                }
            }
        }
    }

    /// <summary>
    /// Preserve keeps these members from being stripped by the linker, so JSON serialization still
    /// finds them. Stats is created in the constructor and is never null.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TraceStatisticJsonRequest {
        public readonly List<Statistic> Stats;
        public TraceStatisticJsonRequest() {
            Stats = new List<Statistic>();
        }
    }

    [Preserve(AllMembers = true)]
    public class Statistic {
        /// <summary>
        /// Internal, so Json.NET leaves it out of the posted body. It is kept only to find the
        /// local row to delete.
        /// </summary>
        internal int Id { get; set; }
        public int Type { get; set; }
        public string SubTypeCode { get; set; }
        public Dictionary<String, String> Metadata { get; set; }
        public string DateTime { get; set; }
        public string EventUUId { get; set; }
        public string Username { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class TraceUserInformationJsonRequest {
        public Device Device { get; set; }
        public User User { get; set; }
        public Display Display { get; set; }
    }

    /// <summary>
    /// Technology and Idiom are sent as integers taken from the device info.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Device {
        public string DeviceUUID { get; set; }
        public int Technology { get; set; }
        public string RuntimePlatform { get; set; }
        public int Idiom { get; set; }
        public bool Simulator { get; set; }
        public string Manufacturer { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceName { get; set; }
        public string OSVersion { get; set; }
        public string AppVersion { get; set; }
        public int AppVersionNumber { get; set; }
        public string Registration { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class User {
        public string Username { get; set; }
        public string LastLogin { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class Display {
        public int Height { get; set; }
        public int Width { get; set; }
        public double? Xdpi { get; set; }
        public double? Ydpi { get; set; }
        public double Scale { get; set; }
    }
}
