using MobileFramework.Database.SQLite;
using MobileFramework.Utility;
using SQLite;
using System;
using Xamarin.Forms.Internals;

namespace MobileFramework.Database.Structure.v1
{
    /// <summary>
    /// Mantain a configuration dictionary key, add your custom key as a string here to increase the universe of configuration possibility
    /// </summary>
    public class AppDictionaryGroup
    {
        /// <summary>
        /// Group names stored in the Group column and matched exactly by GetListByGroupAsync.
        /// </summary>
        public const string DEVICE = "device";
        public const string AUTH = "auth";
        public const string MENU = "menu";
        public const string PUSH = "push";
        public const string OTHER = "other";
    }

    /// <summary>
    /// Mantain a configuration dictionary key, add your custom key as a string here to increase the universe of configuration possibility
    /// </summary>
    public class AppDictionaryKey
    {
        /// <summary>
        /// Keys are the primary key of AppDictionary, so each key holds at most one row. Persisted
        /// rows depend on these strings, so changing one orphans the rows saved under the old key.
        /// </summary>
        public const string DEVICE_ID_GENERATED = "device.generated.id";
        public const string DEVICE_ID_TECHNOLOGY = "device.tech.id";
        public const string DEVICE_ID = "device.id";
        public const string DEVICE_REGISTRATION = "device.registration";
        public const string AUTH_TOKEN = "auth.token";
        public const string AUTH_TOKEN_TYPE = "auth.token.type";
        public const string AUTH_LAST_LOGIN = "auth.last.login";
        public const string AUTH_PREVIOUS_LOGOUT = "auth.prev.logout";
        public const string AUTH_CHANGE_PWD_MANDATORY = "auth.change.pwd.mandatory";
        public const string AUTH_SERVER_SETTINGS = "auth.settings";
        public const string AUTH_LAST_USERNAME = "auth.last.username";
        public const string AUTH_SAVE_USERNAME = "auth.save.username";
        public const string AUTH_SAVE_PASSWORD = "auth.save.password";
        public const string AUTH_AUTOLOGIN = "auth.autologin";
        public const string MENU_ROOT = "menu.root";
        /// <summary>
        /// SETTINGS has the same text as AUTH_SERVER_SETTINGS, so both names address the same row.
        /// </summary>
        public const string SETTINGS = "auth.settings";
        public const string PUSH_ID = "push.id";
        public const string PUSH_LAST_LOAD = "push.lastload";
        public const string PUSH_BADGE_COUNT = "push.badge";
    }

    /// <summary>
    /// Common configuration entity for the application
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [Table("AppDictionary")]
    public class AppDictionaryEntity : EntityCommonFields
    {
        public AppDictionaryEntity()
        { }

        /// <summary>
        /// Key-only instance, enough to address a row by primary key for a delete.
        /// </summary>
        public AppDictionaryEntity(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Every typed constructor ends here, so values are always stored as text.
        /// </summary>
        public AppDictionaryEntity(string key, string value, string group)
        {
            Key = key;
            Value = value;
            Group = group;
        }

        /// <summary>
        /// NOTE: parse to int
        /// </summary>
        public AppDictionaryEntity(string key, int value, string group)
            : this(key, value.ToString(), group)
        { }

        /// <summary>
        /// NOTE: parse to DateTime
        /// </summary>
        public AppDictionaryEntity(string key, DateTime value, string group)
            : this(key, new DateTimeUTC(value).ToString(), group)
        { }

        /// <summary>
        /// NOTE: parse to DateTime
        /// </summary>
        public AppDictionaryEntity(string key, DateTimeUTC value, string group)
            : this(key, value.ToString(), group)
        { }

        /// <summary>
        /// NOTE: parse to Bool
        /// </summary>
        public AppDictionaryEntity(string key, bool value, string group)
            : this(key, value.ToString(), group)
        { }

        /// <summary>
        /// Primary key
        /// </summary>
        [PrimaryKey]
        [Column("Key")]
        public string Key { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// An empty or null Value reads as 0. Text that is not a number makes Convert.ToInt32
        /// throw.
        /// </summary>
        public int IntValue
        {
            get
            {
                if (!String.IsNullOrEmpty(Value))
                    return Convert.ToInt32(Value);
                else
                    return 0;
            }
        }

        /// <summary>
        /// An empty value gives null. The parse uses the current culture, so a stored string must
        /// be in a form that culture accepts.
        /// </summary>
        public DateTime? DateTimeValue
        {
            get
            {
                if (!String.IsNullOrEmpty(Value))
                    return DateTime.Parse(Value);
                else
                    return null;
            }
        }

        /// <summary>
        /// No empty check here, unlike the other typed getters; the result depends on
        /// DateTimeUTC.Parse for an empty or null Value.
        /// </summary>
        public DateTimeUTC DateTimeUTCValue
        {
            get
            {
                return DateTimeUTC.Parse(Value);
            }
        }

        /// <summary>
        /// Group of condifuration value
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Ovverride ToString method
        /// </summary>
        /// <returns>Value data</returns>
        public override string ToString()
        {
            // Format indexes {0}-{2} refer only to Key, Value and Group.
            return string.Format("[" + GetType() + ": Key={0}, Value={1}, Group={2}, " + ToStringPartial() + "]", Key, Value, Group);
        }
    }
}
