using Xamarin.Forms.Internals;

namespace MobileFramework.Config
{
    /// <summary>
    /// Masking resource holder for configuration data
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ConfigData
    {
        /// <summary>
        /// Application configuration
        /// </summary>
        public ConfigDataApp App { get; set; }

        /// <summary>
        /// Microsoft configuration
        /// </summary>
        public ConfigDataMicrosoftAppCenter MicrosoftAppCenter { get; set; }

        /// <summary>
        /// Security data configuration
        /// </summary>
        public ConfigDataSecurity Security { get; set; }

        /// <summary>
        /// Server configuration
        /// </summary>
        public ConfigDataServer Server { get; set; }

        /// <summary>
        /// Analytics service configuration
        /// </summary>
        public ConfigDataAnalytics Analytics { get; set; }

        /// <summary>
        /// Push notification service configuration
        /// </summary>
        public ConfigDataPush Push { get; set; }
    }

    /// <summary>
    /// Application configuration
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ConfigDataApp
    {
        /// <summary>
        /// Core SQLite database file name
        /// </summary>
        public string SQLiteCoreDatabase { get; set; }

        /// <summary>
        /// App SQLite database file name
        /// </summary>
        public string SQLiteAppDatabase { get; set; }

        /// <summary>
        /// Config the Design idiom and split behavior on tablet
        /// </summary>
        public bool ConfigDesignIdiomSplit { get; set; }
    }

    /// <summary>
    /// Microsoft configuration
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ConfigDataMicrosoftAppCenter
    {
        /// <summary>
        /// Application developer key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Enable the analitycs support
        /// </summary>
        public bool Analytics { get; set; }

        /// <summary>
        /// Enable crash report
        /// </summary>
        public bool Crashes { get; set; }
    }

    /// <summary>
    /// Security configuration
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ConfigDataSecurity
    {
        /// <summary>
        /// Application secure key used for encryption/decription action
        /// </summary>
        public string SecureAppKey { get; set; }
    }
}
