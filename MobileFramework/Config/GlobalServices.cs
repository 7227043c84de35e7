/*
 * Resolves the framework's service endpoints through the one shared GlobalServices.Instance, whose
 * Url object has one read-only property per server call. Each getter passes a dotted key and a
 * default relative path to StaticConfig.ConfigData.Server.BuildUrl on every read, so no result is
 * cached. ConfigData is assigned only inside StaticConfig.InitializeApp. Until that call has
 * returned true, ConfigData is null and reading any of these properties throws a
 * NullReferenceException.
 */
namespace MobileFramework.Config
{
    /// <summary>
    /// Global services configuration
    /// </summary>
    public class GlobalServices
    {
        /// <summary>
        /// Services Url
        /// GlobalServices.Instance.Url.XXXX
        /// </summary>
        public readonly Url Url = new Url();

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static GlobalServices Instance { get; } = new GlobalServices();
    }

    /// <summary>
    /// URL container
    /// </summary>
    public class Url
    {
        #region Statistics

        /// <summary>
        /// URL: /services/V1.Statistics/Trace
        /// </summary>
        public string StatsTrace
        {
            get
            {
                // The literal key and the statsTrace field travel as a pair: the key names the
                // endpoint for BuildUrl and the field supplies its path, so renaming one leaves
                // the other unchanged.
                return StaticConfig.ConfigData.Server.BuildUrl("Statistics.Trace", statsTrace);
            }
        }

        /// <summary>
        /// Default paths are internal and not readonly, so code in this assembly can replace them
        /// at run time. Each getter reads its field again, so a new path takes effect on the very
        /// next access.
        /// </summary>
        internal string statsTrace = "/services/V1.Statistics/Trace";

        #endregion Statistics

        #region Session

        /// <summary>
        /// Check verify session
        /// </summary>
        public string SessionVerify
        {
            get
            {
                // Session paths carry no /services/V1 prefix, unlike the statistics, trace and
                // notification paths, and this class adds no prefix of its own.
                return StaticConfig.ConfigData.Server.BuildUrl("Session.Verify", sessionVerify);
            }
        }

        internal string sessionVerify = "/Session/Verify";

        /// <summary>
        /// Close verify session
        /// </summary>
        public string SessionLogOff
        {
            get
            {
                return StaticConfig.ConfigData.Server.BuildUrl("Session.LogOff", sessionLogOff);
            }
        }

        internal string sessionLogOff = "/Session/LogOff";

        #endregion Session

        #region Authorize

        /// <summary>
        /// Trace device and user information
        /// </summary>
        public string TraceDeviceAndUserInformation
        {
            get
            {
                // All three "Authorize." keys share one prefix, yet their paths sit under two
                // different roots: /services/V1.Auth and /RS3Auth.
                return StaticConfig.ConfigData.Server.BuildUrl("Authorize.TraceDeviceAndUserInformation", authTraceDeviceAndUserInformation);
            }
        }

        internal string authTraceDeviceAndUserInformation = "/services/V1.Auth/TraceDeviceAndUserInformation";

        /// <summary>
        /// Recovery the user password
        /// </summary>
        public string RecoveryPassword
        {
            get
            {
                return StaticConfig.ConfigData.Server.BuildUrl("Authorize.RecoveryPassword", authRecoveryPassword);
            }
        }

        internal string authRecoveryPassword = "/RS3Auth/ResettaPassword";

        /// <summary>
        /// update User Password
        /// </summary>
        public string UpdateUserPassword
        {
            get
            {
                return StaticConfig.ConfigData.Server.BuildUrl("Authorize.UpdateUserPassword", authUpdateUserPassword);
            }
        }

        internal string authUpdateUserPassword = "/RS3Auth/CambiaPassword";


        #endregion Authorize

        #region Notification

        /// <summary>
        /// Update Registration device
        /// </summary>
        public string NotificationUpdateRegistration
        {
            get
            {
                // The notification keys share the "Notify." prefix, matching the V1.Notify segment
                // of their default paths.
                return StaticConfig.ConfigData.Server.BuildUrl("Notify.UpdateRegistration", notUpdateRegistration);
            }
        }

        internal string notUpdateRegistration = "/services/V1.Notify/UpdateRegistration";

        /// <summary>
        /// Retrieve a list of messages from the given DateTime
        /// </summary>
        public string NotificationGetMessages
        {
            get
            {
                return StaticConfig.ConfigData.Server.BuildUrl("Notify.GetMessages", notGetMessages);
            }
        }

        internal string notGetMessages = "/services/V1.Notify/GetMessages";

        /// <summary>
        /// Update a list of unread to set as read
        /// </summary>
        public string NotificationUpdateMessageStatusToRead
        {
            get
            {
                // Only the key string and the field's value reach BuildUrl; the field's own name
                // plays no part in the URL.
                return StaticConfig.ConfigData.Server.BuildUrl("Notify.UpdateMessageStatusToRead", notUpdateMessageStatusToReaded);
            }
        }

        internal string notUpdateMessageStatusToReaded = "/services/V1.Notify/UpdateMessageStatusToRead";

        #endregion Notification
    }
}
