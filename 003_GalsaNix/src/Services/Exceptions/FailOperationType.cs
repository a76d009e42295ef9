using GalsaNix.Services.Models;

namespace GalsaNix.Services.Exceptions
{
    /// <summary>
    /// Types of the failed operations the app logs with ITalvatroServerLogService.AddFailLog, as
    /// the log's int type.
    /// </summary>
    public static class FailOperationType
    {
        /// <summary>
        /// A failed lock test: logged as the lock command it sent.
        /// </summary>
        public const int TestLock = (int)TalvatroServerCommandType.LockDoor;
    }
}
