using GalsaNix.Services.Models;

namespace GalsaNix.Services.Logs
{
    /// <summary>
    /// Types of the failures the app itself logs with ITalvatroServerLogService.AddFailLog.
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// Synchronizing the unit's data with the server failed; logged as a general message, as
        /// the app's other failed unit operations are.
        /// </summary>
        SynchronizingUnitDataFailed = (int)TalvatroServerCommandType.GeneralMessage
    }
}
