// Stand-in for the Flurry analytics SDK (namespace Analytics): calls are recorded and every event answers Recorded.
using System.Collections.Generic;

namespace Analytics
{
    public enum EventRecordStatus { Recorded }

    public enum LogLevel { CriticalOnly, Debug, All, None }

    public sealed class Flurry
    {
        public static Flurry Instance { get; } = new Flurry();

        /// <summary>Every call, one line each ("LogEvent Level_3").</summary>
        public readonly List<string> Calls = new List<string>();

        public EventRecordStatus LogEvent(string eventName)
        {
            Calls.Add("LogEvent " + eventName);
            return EventRecordStatus.Recorded;
        }

        public EventRecordStatus LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Calls.Add("LogEvent " + eventName + " " + string.Join(",", parameters));
            return EventRecordStatus.Recorded;
        }

        /// <summary>
        /// Both API keys are ignored and no session starts; the Flurry SDK starts an analytics
        /// session with the platform's key.
        /// </summary>
        public void StartSession(string iOSApiKey, string androidApiKey) => Calls.Add("StartSession");
        public void LogAppVersion(string version) => Calls.Add("LogAppVersion " + version);
        public void LogUserID(string userId) => Calls.Add("LogUserID " + userId);
        public void SetLogLevel(LogLevel level) => Calls.Add("SetLogLevel " + level);
    }
}
