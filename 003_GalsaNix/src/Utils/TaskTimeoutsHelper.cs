using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;

namespace GalsaNix.Utils
{
    /// <summary>
    /// Waits for a task at most the given time; on timeout throws OperationTimedOutException, on
    /// cancellation OperationCanceledException. The task itself is not stopped.
    /// </summary>
    public static class TaskTimeoutsHelper
    {
        public static async Task ExecuteWithTimeout(this Task task, int milliseconds, CancellationToken cancellationToken)
        {
            var finished = await Task.WhenAny(task, Task.Delay(milliseconds, cancellationToken)).ConfigureAwait(false);
            if (finished != task)
            {
                cancellationToken.ThrowIfCancellationRequested();
                throw new OperationTimedOutException();
            }
            await task.ConfigureAwait(false);
        }

        public static async Task<T> ExecuteWithTimeout<T>(this Task<T> task, int milliseconds, CancellationToken cancellationToken)
        {
            await ((Task)task).ExecuteWithTimeout(milliseconds, cancellationToken).ConfigureAwait(false);
            return await task.ConfigureAwait(false);
        }
    }
}
