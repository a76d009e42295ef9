using System;
using System.Threading;
using System.Threading.Tasks;


namespace GalsaNix.Services.ServerLogs
{
    /// <summary>
    /// Provides to send logs to the Talvatro server
    /// </summary>
    public interface ITalvatroServerLogService
    {
        /// <summary>
        /// Adds the log.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="message">The message.</param>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        void AddLog(int type, string message, string bluetoothAddress);

        /// <summary>
        /// Adds the fail log.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        void AddFailLog(int type, string bluetoothAddress);

        /// <summary>
        /// Adds the fail log.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="message">The message.</param>
        void AddFailLog(int type, string bluetoothAddress, string message);

        /// <summary>
        /// Adds the fail log of a type given as long, such as a LogType.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="message">The message.</param>
        void AddFailLog(long type, string bluetoothAddress, string message);

        /// <summary>
        /// Sends the logs asynchronous.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        Task SendLogs(CancellationToken token);

        /// <summary>
        /// Finds the last known unit log timestamp asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        Task<long?> FindLastKnownUnitLogTimestamp(string bluetoothAddress, CancellationToken token);

        /// <summary>
        /// Occurs when the logs have been successfully sent to the Talvatro server.
        /// </summary>
        event EventHandler LogsSuccessfullySent;
    }
}
