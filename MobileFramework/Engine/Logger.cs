/*
 * Routes log calls to a platform ILogService resolved through DependencyService, under either the
 * shared DefaultTag or a per-call tag, and in debug builds can also show error dialogs. It
 * forwards events and errors to the platform AppCenter helper. It also feeds errors into the
 * engine's analytics after adding common properties: message, exception text, platform and app
 * version. Warn, Error and Track methods return the logger so calls can be chained.
 */
using Acr.UserDialogs;
using MobileFramework.Config;
using MobileFramework.Engine.Analytics;
using MobileFramework.OnPlatform;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms;

namespace MobileFramework.Engine
{
    /// <summary>
    /// Wrapper for Xamarin log helper and in debug mode 
    /// alser turn a dialog box!!
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Created when the class is first used, which is also when ILogService is resolved, so the
        /// platform implementation must already be registered by then.
        /// </summary>
        private static Logger _instance = new Logger();
        /// <summary>
        /// Get core static istances of the logger
        /// </summary>
        public static Logger Instance { get { return _instance; } }

        /// <summary>
        /// Changes DefaultTag on the single shared instance, so the new tag applies to every later
        /// untagged call anywhere in the app, not only to the returned reference.
        /// </summary>
        public static Logger InstanceTag(string newTag)
        {
            Logger.Instance.DefaultTag = newTag;
            return Logger.Instance;
        }
        

        ILogService log; // Dipendency injected



        private Logger()
        {
            DefaultTag = "MobileApp";
            log = DependencyService.Get<ILogService>();
        }

        /// <summary>
        /// Serializes with Json.NET, then re-parses the text and emits it indented for readable log
        /// output.
        /// </summary>
        public static string ToJson(object o)
        {
            return JToken.Parse(JsonConvert.SerializeObject(o)).ToString(Formatting.Indented);
        }


        public string DefaultTag { get; set; }


        public void Debug(string message)
        {
            log.Debug(DefaultTag, message);
        }

        public void Debug(string tag, string message)
        {
            log.Debug(tag, message);
        }

        public  void Info(string message)
        {
            log.Info(DefaultTag, message);
        }

        public  void Info(string tag, string message)
        {
            log.Info(tag, message);
        }

        public  Logger Warn(string message)
        {
            log.Warn(DefaultTag, message);
            return this;
        }
        public  Logger Warn(string message, System.Exception e)
        {
            log.Warn(DefaultTag, message, e);
            return this;
        }

        public  Logger Warn(string tag, string message)
        {
            log.Warn(tag, message);
            return this;
        }

        public  Logger Warn(string tag, string message, System.Exception e)
        {
            log.Warn(tag, message, e);
            return this;
        }


        /// <summary>
        /// The dialog is optional and only appears in debug configurations; the log entry is
        /// written either way.
        /// </summary>
        public  Logger Error(string message, bool showDialog=false)
        {
            log.Error(DefaultTag, message);
            if (showDialog)
                _showErrorDialog(message);
            return this;
        }
        public  Logger Error(string message, System.Exception e, bool showDialog=false)
        {
            log.Error(DefaultTag, message, e);
            if (showDialog)
                _showErrorDialog(message, e);
            return this;
        }

        public  Logger Error(string tag, string message, bool showDialog=false)
        {
            log.Error(tag, message);
            if (showDialog)
                _showErrorDialog(message);
            return this;
        }

        public  Logger Error(string tag, string message, System.Exception e, bool showDialog=false)
        {
            log.Error(tag, message, e);
            if (showDialog)
                _showErrorDialog(message, e);
            return this;
        }

        /// <summary>
        /// Does nothing outside debug mode. The alert is posted to the main thread, is not awaited,
        /// and its cancellation token fires after 10 seconds.
        /// </summary>
        private void _showErrorDialog(string message, System.Exception e = null)
        {
            if (StaticConfig.IsDebug)
            {
                // Only a hint is appended here; the stack trace itself goes to the log, not into
                // the dialog.
                if (e != null)
                    message += "\nView stack trace!";

                AppEngine.BeginInvokeOnMainThread(() =>
                {
                    var cancelSrc = new CancellationTokenSource();
                    cancelSrc.CancelAfter(TimeSpan.FromSeconds(10));

                    UserDialogs.Instance.AlertAsync(
                        new AlertConfig()
                        .SetTitle("Error (debug mode)")
                        .SetMessage(message).SetOkText("Close"), cancelSrc.Token);
                });

            }
        }


        /// <summary>
        /// Resolves the AppCenter helper on every call; when none is registered, it logs an error
        /// without a dialog and drops the event.
        /// </summary>
        public  Logger TrackEvent(string name, IDictionary<string, string> properties = null)
        {

            IAppCenterHelper appCenterHelper= DependencyService.Get<IAppCenterHelper>();

            if (appCenterHelper == null) {   
            Logger.Instance.Error("IAppCenterHelper is null, check configuration!", false);
                return this;
            }

            appCenterHelper.TrackEvent(name, properties);
            return this;
        }

        public  Logger TrackError(string message, System.Exception exception, IDictionary<string, string> properties = null)
        {
              IAppCenterHelper appCenterHelper= DependencyService.Get<IAppCenterHelper>();

            if (appCenterHelper== null)
            {
                Logger.Instance.Error("IAppCenterHelper is null, check configuration!", false);
                return this;
            }

            // Common properties are added before sending; a null dictionary is replaced by a new
            // one at that point.
            properties = _addCommonPropertiesy(properties, message, exception);
            appCenterHelper.TrackError(exception, properties);
            return this;
        }

        public  Logger TrackAnalyticsError(string message, IDictionary<string, string> properties)
        {
            return TrackAnalyticsError(message, null, properties);
        }

        /// <summary>
        /// Unlike TrackError, this goes to the engine's AnalyticsManager; if no engine or manager
        /// exists yet, the null-conditional chain skips the call.
        /// </summary>
        public  Logger TrackAnalyticsError(string message, Exception exception=null, IDictionary<string, string> properties=null)
        { 
            if (properties == null)
                properties = new Dictionary<string, string>();

            properties = _addCommonPropertiesy(properties, message, exception);

            // Propago l'errore verso la raccolta per analytics anche se non è stato inviato il metric lato webservice
            AppEngine.Instance?.AnalyticsManager?.RegisterAsync(TraceType.Error, message, properties);
            return this;
        }


        /// <summary>
        /// Adds only non-null values under keys not yet present, so caller-supplied entries win:
        /// properties {"error":"timeout"} with message "failed" keeps "timeout".
        /// </summary>
        private void _addProperty(IDictionary<string, string> properties, string key, string value)
        {
            if (value != null && !properties.ContainsKey(key))
                properties.Add(key, value);
        }

        private IDictionary<string, string> _addCommonPropertiesy(IDictionary<string, string> properties, string message, System.Exception exception)
        {

            if (properties == null)
                properties = new Dictionary<string, string>();

            _addProperty(properties, "error", message);
            _addProperty(properties, "exception", exception?.Message);
            // Before the engine or its DeviceInfo exists, these expressions evaluate to null and
            // the keys are simply left out.
            _addProperty(properties,"os",AppEngine.Instance?.DeviceInfo?.RuntimePlatform);
            _addProperty(properties,"version",AppEngine.Instance?.DeviceInfo?.AppVersion);
            _addProperty(properties,"number",AppEngine.Instance?.DeviceInfo?.AppVersionNumber.ToString()); 
            return properties;
        }
    }

}
