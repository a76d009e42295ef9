using GalsaNix.Services.Models;

using System.Threading;
using System.Threading.Tasks;


namespace GalsaNix.Services.Registration
{
    /// <summary>
    /// Represents the registration service
    /// </summary>
    public interface IRegistrationService
    {
        /// <summary>
        /// Confirms the mobile number asynchronous.
        /// </summary>
        /// <param name="phoneNumber">The phone number.</param>
        /// <param name="bluetoothAddress">The bluetooth address</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<bool> ConfirmMobileNumberAsync(string phoneNumber, string bluetoothAddress, CancellationToken cancellationToken);

        /// <summary>
        /// Confirms the activation code asynchronous.
        /// </summary>
        /// <param name="code">The activation code.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<User> ConfirmActivationCodeAsync(string code, CancellationToken cancellationToken);
        
        /// <summary>
        /// Confirms the password asynchronous.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<User> ConfirmPasswordAsync(string password, CancellationToken cancellationToken);

        /// <summary>
        /// Resends the registration SMS asynchronous.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task ResendRegistrationSmsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Changes the password asynchronous .
        /// </summary>
        /// <param name="password">The password.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task ChangePassAsync(string password, CancellationToken cancellationToken);

        /// <summary>
        /// Creates the profile asynchronous.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<Customer> CreateProfileAsync(User user, CancellationToken cancellationToken);

        /// <summary>
        /// Sends the discovered units.
        /// </summary>
        /// <param name="units">The units.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<Unit[]> SendDiscoveredUnits(Unit[] units, CancellationToken cancellationToken);
    }
}
