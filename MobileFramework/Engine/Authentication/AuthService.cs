using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MobileFramework.Config;
using MobileFramework.DataController;
using MobileFramework.Database.Structure.v1;
using MobileFramework.Engine.Analytics;
using static MobileFramework.Engine.Authentication.DTO.ChangePasswordDTO;
using static MobileFramework.Engine.Authentication.DTO.LoginDTO;
using static MobileFramework.Engine.Authentication.DTO.VerifyTokenDTO;
using MobileFramework.Engine.Helper;
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Utility;
using MobileFramework.Http;
using MobileFramework.Http.Authenticator;
using MobileFramework.Http.Output.DTO;
using MobileFramework.Localization;
using MobileFramework.OnPlatform;
using MobileFramework.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace MobileFramework.Engine.Authentication
{
    /// <summary>
    /// The global authorization context
    /// </summary>
    public class AuthService
    {
        private readonly AppEngine appEngine;

        #region Property

        /// <summary>
        ///  Cached valid valid http authenticator.
        /// </summary>
        private IAuthenticator validHttpAuthenticator;

        /// <summary>
        /// The base address URL cached, filled on constructo for better performance
        /// </summary>
        private AddressHelper addressHelper;

        private DateTimeUTC _lastLogin;

        /// <summary>
        /// Last successfully login date time
        /// </summary>
        public DateTimeUTC LastLogin
        {
            get => _lastLogin;
            set => _lastLoginUpdate(value);
        }

        /// <summary>
        /// The server data settings passed on login
        /// </summary>
        private ServerSettings _serverSettings;

        /// <summary>
        /// The server data settings passed on login
        /// </summary>
        public ServerSettings ServerSettings
        {
            get => _serverSettings;
            set => _serverSettingsUpdate(value);
        }
        private DateTimeUTC _previousLogout;

        /// <summary>
        /// Last successfully previous logout date time
        /// </summary>
        public DateTimeUTC PreviousLogout
        {
            get => _previousLogout;
            set => _previousLogoutUpdate(value);
        }

        private string _lastUsername;

        private MobileMenuRoot _menu;

        /// <summary>
        /// Enitire user menu hierarchy
        /// </summary>
        public MobileMenuRoot Menu {
            get { return _menu; }
            private set
            {
                _menuUpdate(value);
            }
        }

        /// <summary>
        /// Last value successfully valid user name login
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The access token valid
        /// </summary>
        /// <value>The access token.</value>
        public string AccessToken { get; private set; }

        /// <summary>
        /// The access token type valid
        /// </summary>
        /// <value>The type of the token.</value>
        public string TokenType { get; private set; }

        /// <summary>
        /// Last value successfully valid user password
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// The user info logged valid, only if login succesfull
        /// </summary>
        public UserInfoStandard UserInfo { get; private set; }

        /// <summary>
        /// Database storage flag; indicate if username is saved
        /// </summary>
        public bool SaveUserName
        {
            get => cachedUserName;
            set
            {
                cachedUserName = value;
                if (!value)
                {
                    cachedPassword = false;
                    cachedAutoLogin = false;
                }
            }
        }

        /// <summary>
        /// Database storage flag; indicate if password is saved
        /// </summary>
        public bool SavePassword
        {
            get => cachedPassword;
            set
            {
                cachedPassword = value;
                if (value)
                    cachedUserName = true;
                else
                    cachedAutoLogin = false;
            }
        }

        /// <summary>
        /// Database storage flag; indicate if autlogin is true
        /// </summary>
        public bool AutoLogin
        {
            get => cachedAutoLogin;
            set
            {
                cachedAutoLogin = value;
                if (value)
                {
                    cachedUserName = true;
                    cachedPassword = true;
                }
            }
        }

        private bool _changePasswordMandatoryFlag;

        /// <summary>
        /// Persists the forced password change so it survives a restart; Setup reads the key back
        /// and the start-up check opens the change screen.
        /// </summary>
        private void _setChangePasswordMandatoryFlag(bool value)
        {
            _changePasswordMandatoryFlag = value;

            if (_changePasswordMandatoryFlag)
            {
                appEngine.CoreTables.AppDictionary.InsertOrReplaceAsync(new AppDictionaryEntity("auth.change.pwd.mandatory", true, "auth"));
                _changePasswordMandatoryFlag = true;
            }
            else
                AppEngine.Instance.CoreTables.AppDictionary.DeleteAsync(new AppDictionaryEntity("auth.change.pwd.mandatory"));
        }

        /// <summary>
        /// Return true if user is logged
        /// </summary>
        public bool IsLogged => !string.IsNullOrEmpty(AccessToken);

        private ActionChain onChangeUserChain;

        /// <summary>
        /// Register an action invoked on username login changes
        /// </summary>
        /// <param name="action">Action.</param>
        public void RegisterActionOnChangeUser(Action<ActionChainController> action)
        {
            onChangeUserChain.AddAction(action);
        }

        /// <summary>
        /// Last valid username saved
        /// </summary>
        public string LastUsername
        {
            get
            {
                return _lastUsername;
            }
        }

        /// <summary>
        /// Autheticator to automatize the session rest configuration
        /// </summary>
        /// <value>The authenticator.</value>
        public IAuthenticator Authenticator
        {
            // Built once per token and cached. "bearer" uses the access token, "basic" uses
            // UserName and Password, matched ignoring case. Any other type gives null.
            // ResetAuthenticator must be called after the token changes, or the cached
            // authenticator keeps the old token.
            get
            {
                if (IsLogged)
                {
                    if (validHttpAuthenticator == null && TokenType != null)
                    {
                        if (TokenType.Equals("bearer", StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.IsNullOrEmpty(AccessToken))
                                return null;
                            validHttpAuthenticator = new BearerAuthenticator(AccessToken);
                        }
                        else if (TokenType.Equals("basic", StringComparison.OrdinalIgnoreCase))
                        {
                            // Basic authentication needs both values in memory; without them no
                            // authenticator is built or cached, so a later call tries again.
                            if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
                                return null;
                            validHttpAuthenticator = new BasicAuthenticator(UserName, Password);
                        }
                    }

                    return validHttpAuthenticator;
                }

                return null;
            }
        }

        /// <summary>
        ///  Authenticator reset
        /// </summary>
        public void ResetAuthenticator()
        {
            validHttpAuthenticator = null;
        }
        #endregion

        #region Store property

        private readonly ISecurityStore SecurityStore;

        /// <summary>
        /// Login auto complete cached username
        /// </summary>
        private bool cachedUserName;

        /// <summary>
        /// Login auto complete cached password
        /// </summary>
        private bool cachedPassword;

        /// <summary>
        /// Login auto invoke action flag
        /// </summary>
        private bool cachedAutoLogin;

        #endregion

        internal AuthService(AppEngine appEngine, CustomUserInfoDataControllerBase infoUtenteController)
        {
            this.appEngine = appEngine;
            addressHelper = appEngine.AddressHelper;
            SecurityStore = DependencyService.Get<ISecurityStore>();
            SecurityStore.DefaultUiAppKey = appEngine.ConfigData.Security.SecureAppKey;
            onChangeUserChain = new ActionChain();
            
            if (infoUtenteController != null)
                RegisterActionOnChangeUser(infoUtenteController.OnChangeUsername);
        }

        /// <summary>
        /// Loads the persisted session blocking the caller, so the token, flags, credentials and
        /// menu are in memory before ValidateCachedDataAndStartNavigation reads them. Setters are
        /// bypassed by writing the fields directly, so loading writes nothing back to storage.
        /// </summary>
        internal void Setup()
        {
            appEngine.CoreTables.AppDictionary.GetAuthenticationListAsync().ContinueWith(x =>
            {
                // ToDictionary throws on a repeated key, so each auth key must appear once in the
                // stored list.
                var dict = x.Result.ToDictionary(i => i.Key, i => i.Value);

                dict.TryGetValue("auth.token", out string v);
                AccessToken = v;
                dict.TryGetValue("auth.token.type", out v);
                TokenType = v;
                dict.TryGetValue("auth.settings", out v);
                // An absent settings entry gives ServerSettings with null JsonData, whose GetValue
                // returns default for every key.
                _serverSettings = new ServerSettings(v);
                dict.TryGetValue("auth.last.login", out v);
                _lastLogin = DateTimeUTC.Parse(v);
                dict.TryGetValue("auth.prev.logout", out v);
                _previousLogout = DateTimeUTC.Parse(v);

                dict.TryGetValue("auth.save.username", out v);
                // Absent flags keep their default of false; a present value must be "True" or
                // "False" in any letter case, or bool.Parse throws.
                if (!string.IsNullOrEmpty(v))
                    cachedUserName = bool.Parse(v);
                dict.TryGetValue("auth.save.password", out v);
                if (!string.IsNullOrEmpty(v))
                    cachedPassword = bool.Parse(v);
                dict.TryGetValue("auth.change.pwd.mandatory", out v);
                if (!string.IsNullOrEmpty(v))
                    _changePasswordMandatoryFlag = bool.Parse(v);
                dict.TryGetValue("auth.autologin", out v);
                if (!string.IsNullOrEmpty(v))
                    cachedAutoLogin = bool.Parse(v);
                dict.TryGetValue("auth.last.username", out _lastUsername);

                // try load from security store
                if (SaveUserName || SavePassword)
                    if (!string.IsNullOrEmpty(_lastUsername))
                    {
                        if (SaveUserName)
                            UserName = _lastUsername;
                        if (SavePassword)
                        {
                            var credential = SecurityStore.LoadCredentials(_lastUsername);
                            Password = credential.Password;
                        }
                    }

            }).Wait();

            appEngine.CoreTables.AppDictionary.FindAsync("menu.root").ContinueWith(x =>
            {
                // A damaged stored menu is logged and dropped instead of failing start-up; the
                // start-up check then treats the missing menu as a logout.
                try
                {
                    if (x.Result == null)
                        return;

                    if (string.IsNullOrEmpty(x.Result.Value))
                        return;
                    _menu = MobileMenuRoot.DeserializeObject(x.Result.Value);
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error("Error in parsing previous menu", ex, false);
                    _menu = null;
                }
            }).Wait();
        }

        /// <summary>
        /// Opens the first page after start-up: with a stored token it validates the session behind
        /// a loading dialog, otherwise it shows the root page.
        /// </summary>
        public void ValidateCachedDataAndStartNavigation()
        {
            AppEngine.BeginInvokeOnMainThread(() =>
            {
                // navigation strategy:
                // 1. if logged valid user
                if (IsLogged)
                    DialogHelper.Instance.StartTaskWithLoadingDialog(_validateAccessTokenAndNavigateAsync());
                else
                {
                    appEngine.Navigation.GoToRoot();
                    appEngine.AnalyticsManager.TraceDeviceAndUserInformationAsync();
                }
            });            
        }

        /// <summary>
        /// Indicate if menu item changed the user permission; it must be reset on login action
        /// </summary>
        /// <value><c>true</c> if is menu changed valid; otherwise, <c>false</c>.</value>
        public bool IsMenuChanged { get; private set; }

        #region UserInfoUtil

        /// <summary>
        /// Return true if user info not loaded yet
        /// </summary>
        public bool UserInfoLoaded => UserInfo != null && UserInfo.GetType() != typeof(UserInfoCustomEmpty);

        /// <summary>
        /// Indicate if user info valid is correct for correner username
        /// </summary>
        /// <returns><c>true</c>, if valid user info was ised, <c>false</c> otherwise.</returns>
        public bool IsValidUserInfo => UserInfo != null && UserInfo.UserName == UserName;

        #endregion

        #region Menu engine

        /// <summary>
        /// Helper of permission login
        /// </summary>
        /// <returns><c>true</c>, if permitted was ised, <c>false</c> otherwise.</returns>
        /// <param name="name">Name.</param>
        public bool IsPermitted(string name)
        {
            if (_menu == null)
                return false;
            return _menu.IsPermitted(name);
        }

        /// <summary>
        /// The push message flush is awaited before the change-user chain starts, so messages of
        /// the previous user are gone before the new user's actions run.
        /// </summary>
        public void OnChangeUsernameActions(string username)
        {
            Logger.Instance.Info("Execute custom action on username change");

            appEngine.PushMessageManager.FlushMessagesAndResetAsync().Wait();

            onChangeUserChain.StartActionSequence(LaunchMode.Pipe, (result) =>
            {

            });
        }

        /// <summary>
        /// Helper to expand menu level by level
        /// </summary>
        /// <returns>The level.</returns>
        /// <param name="level">Level.</param>
        public List<MobileMenuNode> MenuLevel(int level = 0)
        {
            IsMenuChanged = true;
            if (Menu == null)
                return new List<MobileMenuNode>();
            var work = Menu.Root;
            int actual = 0;

            while (true)
            {
                if (work == null)
                    return new List<MobileMenuNode>();
                if (level >= actual)
                    return Menu.Root;
                actual += 1;
            }
        }
        #endregion

        #region Action

        /// <summary>
        /// Try to execute a login for the provided model or, when null, with stored credential
        /// </summary>
        /// <returns>The login.</returns>
        /// <param name="vm">If set to <c>null</c> vm.</param>
        public async void ExecuteLogin(IWithCredentialViewModel vm = null, bool useDialog = false)
        {
            if (useDialog)
                DialogHelper.Instance.LoadingDialogShow();

            bool withViewModel = vm != null;

            if (withViewModel)
            {
                vm.MessageLabel = "";
                UserName = vm.Username;
                Password = vm.Password;
                AutoLogin = vm.Autologin;
            }

            // reset auth request data
            string lng = TranslateExtension.Culture.Name;
            string environment = "mobile";

            // request handling for authetication and login
            var request = new HttpRestRequest<LoginOutputDTO>(addressHelper.RequestAuthUrl)
            {
                // when login 401 is interpreted as user or password error not as unauthorized
                CheckAuthorizedFailed = false,
            };

            //http post with login data
            request.AddRequestHeader("X-DeviceUUID", appEngine.DeviceInfo.DeviceUUId);
            request.AddRequestHeader("X-VersionNumber", appEngine.DeviceInfo.AppVersionNumber.ToString());
            request.AddRequestHeader("X-DevelopMode", StaticConfig.IsDebug.ToString());
            request.AddRequestHeader("X-Simulator", appEngine.DeviceInfo.Simulator.ToString());

            // User name and password are URL-encoded because they may hold characters such as '&'
            // or '=' that would split the form body.
            string parameters = "grant_type=password&username=" + WebUtility.UrlEncode(UserName) + "&password=" + WebUtility.UrlEncode(Password) + "&lng=" + lng + "&environment=" + environment;
            await request.DoPostAsync(parameters,Encoding.UTF8, "application/x-www-form-urlencoded",
                async (result) =>
                {
                
                // Session data is written whenever the response carries data, before the validity
                // check below.
                if (result.ResponseData != null)
                {
                    AccessTokenUpdate(result.ResponseData.Access_Token, result.ResponseData.Token_Type);
                    ServerSettings = new ServerSettings(result.ResponseData.Settings);
                    LastLogin = DateTimeUTC.Now;

                    // A different user than last time triggers the change-user actions, which
                    // flush push messages and run the registered chain, and drops the previous
                    // user's info.
                    if (UserName != LastUsername)
                    {
                        OnChangeUsernameActions(LastUsername);
                        UserInfo = null;
                    }

                    // Updated after the comparison above, so the comparison sees the previous
                    // user.
                    _lastUsernameUpdate(UserName);


                    if (withViewModel)
                    {
                        await appEngine.CoreTables.AppDictionary.InsertOrReplaceAsync(new AppDictionaryEntity("auth.save.username", cachedUserName, "auth"));
                        await appEngine.CoreTables.AppDictionary.InsertOrReplaceAsync(new AppDictionaryEntity("auth.save.password", cachedPassword, "auth"));
                        await appEngine.CoreTables.AppDictionary.InsertOrReplaceAsync(new AppDictionaryEntity("auth.autologin", cachedAutoLogin, "auth"));

                        // Without SavePassword any stored credentials for this user are deleted,
                        // so turning saving off also removes an earlier saved password.
                        if (SavePassword)
                        {
                            var credential = new Credential()
                            {
                                Username = UserName,
                                Password = Password
                            };
                            await SecurityStore.SaveCredentialsAsync(credential);
                        }
                        else
                        {
                            // cancella sempre eventuali credenziali in store
                            SecurityStore.DeleteCredentials(UserName);
                        }
                    }

                    // Parsing the menu also persists it and resets IsMenuChanged; on a parse error
                    // the previous menu is kept.
                    _parsingAndNormalizeMenu(result.ResponseData.Menus);
                }

                AppEngine.BeginInvokeOnMainThread(() =>
                {
                    if (result.IsValid)
                    {
                        // A successful login clears any pending mandatory password change.
                        FlushPreviousSessionData();

                        Logger.Instance.Info("Login success!");
                        appEngine.Navigation.GoToRoot();
                        appEngine.AnalyticsManager.RegisterAsync(TraceType.Login, UserName, null);
                        appEngine.AnalyticsManager.TraceDeviceAndUserInformationAsync();
                    }
                    else
                    {
                        Logger.Instance.Warn("Login not valid, exit with code " + result.Code);

                        // Code "4:7" opens the mandatory change screen only for a login from a
                        // view model; a stored-credential login with this code falls through to
                        // the error branch.
                        if (result.Code == "4:7" & withViewModel)
                        {
                            appEngine.AnalyticsManager.TraceDeviceAndUserInformationAsync();
                            _openChangePasswordMandatory();
                        }
                        else
                        {
                            var analyticsBundle = new Dictionary<string, string>
                            {
                                                  { "username", UserName },
                                                  { "code", result.Code },
                                                  { "message", result.Message }
                                    };

                            appEngine.AnalyticsManager.RegisterAsync(TraceType.LoginError, UserName, analyticsBundle);

                            if (withViewModel)
                                vm.MessageLabel = result.Message;
                            else
                                appEngine.Navigation.GoToRoot();
                        }
                    }

                    // The dialog is hidden only from this main-thread callback, so it stays shown
                    // until the response arrives.
                    if (useDialog)
                        DialogHelper.Instance.LoadingDialogHide();
                });
            });
        }

        private void _parsingAndNormalizeMenu(string rs3menu)
        {
            try
            {
                Menu = new MobileMenuRoot(rs3menu);
                IsMenuChanged = false;

                Logger.Instance.Debug("Menu parsed and saved on local storage!");
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("Error parsing menu json", ex, false);
            }
        }

        /// <summary>
        /// Nothing happens when no change password module is mapped, so the flag is not set and the
        /// user stays where they are.
        /// </summary>
        private void _openChangePasswordMandatory()
        {
            var moduleMapping = appEngine.ModuleMapping;

            if (moduleMapping.ChangePasswordModule != null)
            {
                _setChangePasswordMandatoryFlag(true);

                // init completed action and save status, the initial route it will be the root

                moduleMapping.ChangePasswordModule.SetCompleteWithSuccessAction(() =>
                {
                    appEngine.Navigation.GoToRoot();
                });

                appEngine.Navigation.GoTo(moduleMapping.ChangePasswordModule,true,null,false,false);
            }
        }

        /// <summary>
        /// Logout from current session and go to root
        /// </summary>
        public void ExecuteLogoutAsync()
        {
            AppEngine.BeginAsyncAction(() =>
            {
                appEngine.AnalyticsManager.RegisterAsync(TraceType.Logout, UserName, null);

                // la gestione del logout e' prevista anche in caso di errore del dispositivo
                var request = appEngine.HttpRequest<EmptyOutputDTO>(GlobalServices.Instance.Url.SessionLogOff);

                // prevent diagnostic, registration of logout not authorized, not necessary intercept on logout
                request.CheckAuthorizedFailed = false;
                request.DoGetAsync((result) =>
                {
                    Logger.Instance.Info("Comunication logoff to remote server; response: " + result.Status);
                });

                Logger.Instance.Info("Explicit logout");

                _registerLogoutAndFlushLocalStorageData();

                AppEngine.BeginInvokeOnMainThread(() =>
                {
                    appEngine.Navigation.GoToRoot();
                });
            });
        }

        /// <summary>
        /// Start-up check for a stored session. A session counts only with both a cached menu and a
        /// token the server still accepts; otherwise local session data is flushed. With auto-login
        /// on and a rejected token, a fresh login with the stored credentials follows, unless a
        /// mandatory password change is pending.
        /// </summary>
        internal async Task _validateAccessTokenAndNavigateAsync()
        {
            // first verify the presence of valid menu or, in case of error
            if (Menu == null)
            {
                Logger.Instance.Warn("Not found valid menu; implicit logout");
                _registerLogoutAndFlushLocalStorageData();
                appEngine.Navigation.GoToRoot();
                return;
            }

            // second verify if token saved was valid
            var request = appEngine.HttpRequest<VerifyTokenOutputDTO>(GlobalServices.Instance.Url.SessionVerify);
            // A rejected stored token is an expected outcome here, handled below as an implicit
            // logout rather than through the general unauthorized handling.
            request.CheckAuthorizedFailed = false;
            var continueWithAutologin = false;

            await request.DoGetAsync((result) =>
            {
                if (result.IsValid)
                {
                    // The token was issued to the last user who logged in, so that user becomes
                    // the current one.
                    UserName = LastUsername;
                    Logger.Instance.Info("Last access token is valid; it's the same user: '" + UserName + "'");
                }
                else
                {
                    // Auto-login is only set up here; the login call runs after DoGetAsync has
                    // completed, outside the callback. A pending mandatory password change wins.
                    if (AutoLogin && !_changePasswordMandatoryFlag)
                        continueWithAutologin = true;

                    Logger.Instance.Warn("Previous access token not more valid; implicit logout");

                    _registerLogoutAndFlushLocalStorageData();
                }

                // when we have autologin but also check change passowrd mandatory
                // we prefer the open change passowrd instead of autologin
                if (!continueWithAutologin)
                {
                    AppEngine.BeginInvokeOnMainThread(() =>
                    {
                        if (_changePasswordMandatoryFlag)
                            _openChangePasswordMandatory();
                        else
                            appEngine.Navigation.GoToRoot();
                    });

                    // traccio l' utenza online
                    appEngine.AnalyticsManager.TraceDeviceAndUserInformationAsync();
                }

            });

            // ExecuteLogin with no view model uses the UserName and Password loaded from storage
            // in Setup, and does not rewrite the saved flags or credentials.
            if (continueWithAutologin)
            {
                ExecuteLogin();
            }
        }

        /// <summary>
        /// Ends the session locally: clears the token in memory and storage, stamps the logout
        /// time, deletes the stored menu, drops user info and the cached authenticator. Save flags
        /// and secure credentials are kept, so auto-login can still use them.
        /// </summary>
        private void _registerLogoutAndFlushLocalStorageData()
        {
            AccessTokenUpdate(null, null);
            PreviousLogout = DateTimeUTC.Now;
            Menu = null;
            IsMenuChanged = false;
            UserInfo = null;
            ResetAuthenticator();
        }

        /// <summary>
        /// Execute a standard password remote server
        /// </summary>
        /// <param name="vm">the view model to sub class of IWithChangePasswordViewModel</param>
        /// <param name="landingAppModuleName">navigate to on success, root is used if landing view model is not valid</param>
        /// <param name="onError">the error handler is not optional, before returning to application must check error</param>
        /// <param name="master">when landing AppModule is not valid cause error, parameter is used as master for the root page detail</param>
        public void ExecuteChangePasswordAsync(IWithChangePasswordViewModel vm, string landingAppModuleName, Action<string> onError = null, bool master = false)
        {
            ExecuteChangePasswordAsync(vm.IdentityKey, vm.Username, vm.OldPassword, vm.NewPassword, landingAppModuleName, onError, master);
        }

        /// <summary>
        /// Execute a standard password remote server
        /// </summary>
        /// <param name="userId">identify the user by idnumber</param>
        /// <param name="userName">the userName</param>
        /// <param name="oldPassword">the actual password valid</param>
        /// <param name="newPassword">the new password</param>
        /// <param name="landingAppModuleName">navigate to on success, root is used if landing view model is not valid</param>
        /// <param name="onError">the error handler is not optional, before returning to application must check error</param>
        /// <param name="master">when landing AppModule is not valid cause error, parameter is used as master for the root page detail</param>
        public void ExecuteChangePasswordAsync(int userId, string userName, string oldPassword, string newPassword, string landingAppModuleName, Action<string> onError = null, bool master = false)
        {
            var data = new ChangePasswordInputDTO() { Id = userId, UserName = userName, OldPassword = oldPassword, NewPassword = newPassword };

            var request = appEngine.HttpRequest<ChangePasswordOutputDTO>(GlobalServices.Instance.Url.UpdateUserPassword);
            request.CheckAuthorizedFailed = false;

            DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(data, (result) =>
            {
                if (!result.IsValid || result.ResponseData == null)
                {
                    onError?.Invoke(result.Message);
                    return;
                }

                // A reply can be valid and still carry a refusal from the server: when
                // UpdatePasswordResponse is present and reports no success, its own error message
                // goes to onError and no local state changes. A missing UpdatePasswordResponse
                // counts as success.
                if ((result.ResponseData.UpdatePasswordResponse is UpdatePasswordResponse response) && !response.Success)
                {
                    onError?.Invoke(response.ErrorMessage);
                    return;
                }

                Password = data.NewPassword;

                // The mandatory flag is cleared before the store update and navigation, so a later
                // start-up reads no pending forced change even if navigation fails.
                _setChangePasswordMandatoryFlag(false);

                // The new password reaches the secure store only when passwords are saved;
                // otherwise the store keeps no password to update.
                if (SavePassword)
                {
                    SecurityStore.UpdatePropertyPassword(data.UserName, Password);
                }

                AppEngine.BeginInvokeOnMainThread(() =>
                {

                    var moduleMapping = appEngine.ModuleMapping;
                    // The success action is taken and cleared before it is invoked, so it runs at
                    // most once, even if invoking it starts another password change.
                    if (moduleMapping.ChangePasswordModule != null&&moduleMapping.ChangePasswordModule.CompleteWithSuccessAction != null)
                    {
                        Logger.Instance.Info("Change password success, execute custom action");
                        var custom = moduleMapping.ChangePasswordModule.CompleteWithSuccessAction;
                        moduleMapping.ChangePasswordModule.SetCompleteWithSuccessAction(null);
                        custom?.Invoke();
                    }

                    // Inside a session the user goes to the landing module; without one the change
                    // screen was opened over the login view, so going back returns there.
                    if (appEngine.IsLogged)
                    {
                        // forza un sessione vuita me nuova se stiamo navigando da dentro la sessione
                        Logger.Instance.Info("Change password success, navigate to '"+landingAppModuleName+"'" );
                        appEngine.Navigation.GoTo(landingAppModuleName,master,null);
                    }
                    else
                    {
                        // se non sei nella sessione torna indietro; tipico scenario, lo LoginView aperto
                        // per forza di cose come change password mandatory
                        Logger.Instance.Info("Anonymous, go beack to login");
                        appEngine.Navigation.GoBack(false);
                    }
                });             

            }));
        }

        #endregion  

        /// <summary>
        /// Flushes previous session data and reset current data.
        /// </summary>
        public void FlushPreviousSessionData()
        {
            _setChangePasswordMandatoryFlag(false);
        }

        #region User Info

        /// <summary>
        /// First step of the user info chain; it must call ActionCompleted, or the pipe never moves
        /// on to the custom loader.
        /// </summary>
        private Action<ActionChainController> _loadStandardUserInfo => (controller) =>
        {
            Logger.Instance.Info("Load standard user information");
            UserInfo = new UserInfoStandard()
            {
                UserName = UserName
            };
            controller.ActionCompleted();
        };

        /// <summary>
        /// Prepares the notification.
        /// Load custom user information, previous login and last status
        /// </summary>
        public void LoadUserInfoSync(bool useProgress = false)
        {
            Logger.Instance.Info("Load user info (progress="+useProgress+")");

            var customController = appEngine.CustomUserInfoController;
            var chain = new ActionChain() { UseProgress = useProgress };
            chain.AddAction(_loadStandardUserInfo);

            if (customController != null)
                chain.AddAction(customController.LoaderAction);

            // Only the first error of the chain is shown to the user.
            void resultAction(ActionChainResult result)
            {
                if (result.ErrorFound)
                {
                    // only first 
                    var error = result.ErrorList[0];

                    UserDialogs.Instance.Alert(new AlertConfig().SetTitle(StaticDesigner.AppName).SetMessage(error.Message));
                }
                    
            }

            chain.StartActionSequence(LaunchMode.Pipe, resultAction);
        }

        #endregion

        #region AccessTokenStore
        /// <summary>
        /// Save and reset access token
        /// </summary>
        /// <param name="accessToken">Access token.</param>
        /// <param name="tokenType">Token type.</param>
        private async void AccessTokenUpdate(string accessToken, string tokenType)
        {
            if (string.IsNullOrWhiteSpace(accessToken))
            {
                AccessToken = null;
                TokenType = null;
                await appEngine.CoreTables.AppDictionary.DeleteAsync(new AppDictionaryEntity("auth.token"));
                await appEngine.CoreTables.AppDictionary.DeleteAsync(new AppDictionaryEntity("auth.token.type"));
                return;
            }

            AccessToken = accessToken;
            var entity = new AppDictionaryEntity("auth.token", accessToken,"auth");
            await appEngine.CoreTables.AppDictionary.InsertOrReplaceAsync(entity);

            TokenType = tokenType;
            entity = new AppDictionaryEntity("auth.token.type", tokenType, "auth");
            await appEngine.CoreTables.AppDictionary.InsertOrReplaceAsync(entity);
        }
        #endregion

        /// <summary>
        /// Username store
        /// </summary>
        /// <param name="username">Username.</param>
        private async void _lastUsernameUpdate(string username)
        {
            // the property is saved later
            if (username == _lastUsername)
                return;
            _lastUsername = username;
            var entity = new AppDictionaryEntity("auth.last.username", username, "auth");
            await appEngine.CoreTables.AppDictionary.InsertOrReplaceAsync(entity);
        }

        private async void _lastLoginUpdate(DateTimeUTC lastLogin)
        {
            _lastLogin = lastLogin;
            var entity = new AppDictionaryEntity("auth.last.login", lastLogin, "auth");
            await appEngine.CoreTables.AppDictionary.InsertOrReplaceAsync(entity);
        }

        /// <summary>
        /// The settings object must not be null; an empty settings object stores the serialized
        /// null JsonData.
        /// </summary>
        private async void _serverSettingsUpdate(ServerSettings settings)
        {
            _serverSettings = settings;
            var entity = new AppDictionaryEntity("auth.settings", settings.SerializedOject(), "auth");
            await appEngine.CoreTables.AppDictionary.InsertOrReplaceAsync(entity);
        }

        private async void _previousLogoutUpdate(DateTimeUTC previousLogout)
        {
            _previousLogout = previousLogout;
            var entity = new AppDictionaryEntity("auth.prev.logout", previousLogout, "auth");
            await appEngine.CoreTables.AppDictionary.InsertOrReplaceAsync(entity);
        }

        /// <summary>
        /// Setting null deletes the stored menu, so the next start-up finds no menu and treats the
        /// session as ended.
        /// </summary>
        private async void _menuUpdate(MobileMenuRoot menu)
        {
            _menu = menu;
            if (menu == null)
                await appEngine.CoreTables.AppDictionary.DeleteAsync(new AppDictionaryEntity("menu.root"));
            else
                await appEngine.CoreTables.AppDictionary.InsertOrReplaceAsync(new AppDictionaryEntity("menu.root", menu.SerializedObject(), "menu"));
        }
    }

    /// <summary>
    /// Settings sent by the server at login, kept as raw JSON and read by key.
    /// </summary>
    public class ServerSettings
    {
        public readonly JObject JsonData;

        internal ServerSettings(string settings)
        {
            // An empty or whitespace string leaves JsonData null instead of throwing.
            if (string.IsNullOrWhiteSpace(settings))
                return;
            JsonData = JsonConvert.DeserializeObject<JObject>(settings);
        }

        /// <summary>
        /// Returns default(T) when there are no settings or the key is missing, so a caller cannot
        /// tell a missing key from a stored default such as 0 or false.
        /// </summary>
        public T GetValue<T>(string key)
        {
            if (JsonData == null)
                return default;
            var token = JsonData.GetValue(key);
            if (token == null)
                return default;
            return token.Value<T>();
        }

        public string SerializedOject()
        {
            return JsonConvert.SerializeObject(JsonData);
        }
    }
}
