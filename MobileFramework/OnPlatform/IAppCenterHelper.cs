/*
 * Wraps App Center. StartAsync takes a key and which services to start; afterwards events and
 * errors are tracked with optional string properties, and flags report what started and any crash
 * in the last session.
 */
using System;
using System.Collections.Generic;

namespace MobileFramework.OnPlatform
{
    public interface IAppCenterHelper
    {
        bool AnalyticsStarted { get; }

        bool CrashesStarted { get; }

        bool HasCrashedInLastSession { get; }

        bool Started { get; }

        void StartAsync(string key, bool startCrashes, bool startAnalytics);

        void TrackEvent(string name, IDictionary<string, string> properties = null);

        void TrackError(Exception exception, IDictionary<string, string> properties = null);
    }
}
