using System;
using System.Threading;
using System.Threading.Tasks;



namespace GalsaNix.Services.UiThread
{
    /// <summary>
    /// Provides methods to run tasks on UI thread
    /// </summary>
    public interface IUiThreadProvider
    {
        /// <summary>
        /// Runs the on UI thread.
        /// </summary>
        /// <param name="action">The action.</param>
        Task RunOnUiThread(Action action);

        /// <summary>
        /// Runs the on UI thread.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task RunOnUiThread(Action action, CancellationToken cancellationToken);

        /// <summary>
        /// Runs the on UI thread.
        /// </summary>
        /// <typeparam name="TResult">Result type</typeparam>
        /// <param name="function">The function.</param>
        /// <returns>The result of a function</returns>
        Task<TResult> RunOnUiThread<TResult>(Func<TResult> function);

        /// <summary>
        /// Runs the on UI thread.
        /// </summary>
        /// <typeparam name="TResult">Result type</typeparam>
        /// <param name="function">The function.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The result of a function</returns>
        Task<TResult> RunOnUiThread<TResult>(Func<TResult> function, CancellationToken cancellationToken);
    }
}
