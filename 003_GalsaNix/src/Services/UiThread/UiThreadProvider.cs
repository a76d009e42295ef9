/*
 * Runs actions and functions on the synchronization context captured when the instance was built.
 * Each call returns a task that completes once the work has run there.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalsaNix.Services.UiThread
{
    public class UiThreadProvider : IUiThreadProvider
    {
        private readonly TaskScheduler _taskScheduler;

        public UiThreadProvider()
        {
            // Must be constructed on the UI thread; with no current synchronization context, this
            // throws InvalidOperationException.
            _taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }

        public Task RunOnUiThread(Action action)
        {
            return RunOnUiThread(action, CancellationToken.None);
        }

        public Task RunOnUiThread(Action action, CancellationToken cancellationToken)
        {
            // Cancellation only stops an action that has not started yet; a running one is not
            // interrupted.
            return Task.Factory.StartNew(action, cancellationToken, TaskCreationOptions.None, _taskScheduler);
        }

        public Task<TResult> RunOnUiThread<TResult>(Func<TResult> function)
        {
            return RunOnUiThread<TResult>(function, CancellationToken.None);
        }

        public Task<TResult> RunOnUiThread<TResult>(Func<TResult> function, CancellationToken cancellationToken)
        {
            return Task.Factory.StartNew<TResult>(function, cancellationToken, TaskCreationOptions.None, _taskScheduler);
        }
    }
}
