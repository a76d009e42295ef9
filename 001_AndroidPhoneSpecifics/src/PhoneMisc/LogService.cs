/*
 * Implements the log service contract for Android. LogEvent builds its message by passing the
 * event name into Log with the fixed format "Sending {0} event", so its output is whatever Log
 * produces.
 */
using Android.Util;
using GalsaNix.Services.Logs;
using Java.IO;
using Java.Text;
using Java.Util;

namespace AndroidPhoneSpecifics.PhoneMisc
{
    internal class LogService : ILogService
    {
        #region Implementation of ILogService

        public void Log(string tag, string format, params object[] args)
        {
        }

        public void LogException(string tag, System.Exception e, string comment = "")
        {
        }

        public void LogEvent(string tag, string eventName)
        {
            Log(tag, "Sending {0} event", eventName);

        }

        #endregion

        public async void LogToFileAsync(string data)
        {

        }
    }
}
