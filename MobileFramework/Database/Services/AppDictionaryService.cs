/*
 * Keeps login and password-policy values in memory on one eagerly created singleton, and offers a
 * call that removes the mandatory-password-change row from the core AppDictionary table. Each
 * value is a public field behind a read-only property, so any caller may write the field directly.
 * The flags start false, and the strings and timestamps start null until other code assigns them.
 */
using MobileFramework.Database.Structure.v1;
using MobileFramework.Engine;
using MobileFramework.Utility;

namespace MobileFramework.Database.Services
{
    /// <summary>
    /// Service holding cached application dictionary values
    /// </summary>
    public class AppDictionaryService
    {
        /// <summary>
        /// Assigned by the static initializer before first use, so Instance never returns null.
        /// </summary>
        private static AppDictionaryService _instance = new AppDictionaryService();
        public static AppDictionaryService Instance
        {
            get
            {
                return _instance;
            }
        }

        public bool _changePasswordMandatory = false;
        public bool ChangePasswordMandatory => _changePasswordMandatory;
        public void FlushFlagChangePasswordMandatory()
        {
            // Only Key is set because the table manager's DeleteAsync passes the entity to SQLite,
            // which deletes by the [PrimaryKey] Key column.
            AppDictionaryEntity configEntity = new AppDictionaryEntity(AppDictionaryKey.AUTH_CHANGE_PWD_MANDATORY);
            // The returned task is neither awaited nor waited on, so the method returns before the
            // row is removed and any error stays inside that task. _changePasswordMandatory keeps
            // its current value.
            AppEngine.Instance.CoreTables.AppDictionary.DeleteAsync(configEntity);
        }

        public bool _cachedUserName = false;
        public bool CachedUserName => _cachedUserName;

        public bool _cachedPassword = false;
        public bool CachedPassword => _cachedPassword;

        public bool _cachedAutoLogin = false;
        public bool CachedAutoLogin => _cachedAutoLogin;

        public string _lastUserName = null;
        public string LastUsername => _lastUserName;

        public string _accessToken = null;
        public string AccessToken => _accessToken;

        public string _tokenType = null;
        public string TokenType => _tokenType;

        public string _settings = null;
        public string Settings => _settings;

        public DateTimeUTC _lastlogin = null;
        public DateTimeUTC Lastlogin
        {
            get
            {
                return _lastlogin;
            }
        }

        public DateTimeUTC _previousLogout = null;
        public DateTimeUTC PreviousLogout
        {
            get
            {
                return _previousLogout;
            }
        }
    }
}
