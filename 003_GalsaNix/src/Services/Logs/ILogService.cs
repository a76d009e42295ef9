using System;

namespace GalsaNix.Services.Logs
{
    /// <summary>
    /// Log Service for the Talvatro mobile
    /// </summary>

    public interface ILogService
    {
        /// <summary>
        /// Logs the specified tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        void Log(string tag, string format, params object[] args);

        /// <summary>
        /// Logs the exception.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="e">The e.</param>
        /// <param name="comment">The comment.</param>
        void LogException(string tag, Exception e, string comment = "");

        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="eventName">Name of the event.</param>
        void LogEvent(string tag, string eventName);

        /// <summary>
        /// Logs to file asynchronously.
        /// </summary>
        /// <param name="data">The data.</param>
        void LogToFileAsync(string data);
	}
}
