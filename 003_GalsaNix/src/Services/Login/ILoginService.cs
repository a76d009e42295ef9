using GalsaNix.Services.Models;
using GalsaNix.Services.UserProfile;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;



namespace GalsaNix.Services.Login
{
    /// <summary>
    /// Represents the login service
    /// </summary>
    public interface ILoginService
    {
        /// <summary>
        /// Logins the asynchronous.
        /// </summary>
        /// <param name="loginName">Name of the login.</param>
        /// <param name="password">The password.</param>
        /// <param name="department">The department.</param>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task LoginAsync(string loginName, string password, string department, string bluetoothAddress, CancellationToken cancellationToken);

        /// <summary>
        /// Logins the asynchronous.
        /// </summary>
        /// <param name="pretoken">The pretoken.</param>
        /// <param name="code">The code.</param>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task LoginAsync(string pretoken, string code, string bluetoothAddress, CancellationToken cancellationToken);

        /// <summary>
        /// Logins the asynchronous.
        /// </summary>
        /// <param name="loginName">Name of the login.</param>
        /// <param name="password">The password.</param>
        /// <param name="department">The department.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>pretoken response</returns>
        Task<PreloginResponse> PreLoginAsync(string loginName, string password, string department, CancellationToken cancellationToken);

        /// <summary>
        /// Logouts the asynchronous.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task LogoutAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Relogins the asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task ReloginAsync(string bluetoothAddress, CancellationToken cancellationToken);

        /// <summary>
        /// Changes the customer asynchronous.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task ChangeCustomerAsync(Customer customer, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the authentication providers asynchronous.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<List<AuthProvider>> GetAuthProvidersAsync(string customerId, CancellationToken cancellationToken);

        /// <summary>
        /// Occurs when external authentication resolves (success or failure).
        /// </summary>
        event EventHandler<ExternalAuthResult> ExternalAuthResultEvent;

        /// <summary>
        /// The tasks which should be done before logout.
        /// </summary>
        List<Func<Task>> PreLogoutTasks { get; }

        /// <summary>
        /// Gets a value indicating whether we are in the process of logging out.
        /// </summary>
        /// <value>
        /// <c>true</c> in case the logout process is running, <c>false</c> otherwise.
        /// </value>
        bool IsLoggingOut { get; }

        /// <summary>
        /// Occurs when login has been made (after logout, after app run, after relogin).
        /// </summary>
        event EventHandler LoggedIn;

        /// <summary>
        /// Occurs when change of customer is initiated.
        /// </summary>
        event EventHandler CustomerChanged;

        /// <summary>
        /// Occurs when user has been explicitly logged out (not due to exception).
        /// </summary>
        event EventHandler<LogoutEventArgs> LoggedOut;

        /// <summary>
        /// Invokes the external authentication resolved.
        /// </summary>
        /// <param name="externalAuthResult">The external authentication result.</param>
        void OnExternalAuthResultEvent(ExternalAuthResult externalAuthResult);
    }
}
