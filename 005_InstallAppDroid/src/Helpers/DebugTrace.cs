/*
 * Routes MvvmCross trace to the Android log. Every overload funnels into the string overload,
 * which maps Error and Warning to their own log levels and sends everything else to Debug.
 */
using System;
using Android.Util;
using MvvmCross.Platform.Platform;

namespace InstallApp.Droid.Helpers
{
    /// <summary>
    /// Writes MvvmCross trace to the Android log, at the log level matching the trace level.
    /// </summary>
    public class DebugTrace : IMvxTrace
    {
        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
            // The message factory is called every time, whatever the level.
            Trace(level, tag, message());
        }

        public void Trace(MvxTraceLevel level, string tag, string message)
        {
            switch (level)
            {
                case MvxTraceLevel.Error:
                    Log.Error(tag, message);
                    break;
                case MvxTraceLevel.Warning:
                    Log.Warn(tag, message);
                    break;
                default:
                    Log.Debug(tag, message);
                    break;
            }
        }

        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            // A message whose placeholders exceed the arguments throws FormatException.
            Trace(level, tag, string.Format(message, args));
        }
    }
}
