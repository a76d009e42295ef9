using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Models;

namespace GalsaNix.Services.UserProfile
{
    /// <summary>
    /// Provides external services to manage user profile: mobile phone number, email, password
    /// </summary>
    public interface IUserProfileManager
    {
        /// <summary>
        /// Updates the profile asynchronous.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task UpdateProfileAsync(User user, CancellationToken cancellationToken);

        /// <summary>
        /// Updates the password asynchronous.
        /// </summary>
        /// <param name="oldPass">The old pass.</param>
        /// <param name="newPass">The new pass.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task UpdatePasswordAsync(string oldPass, string newPass, CancellationToken cancellationToken);

        /// <summary>
        /// Reminds the password asynchronous.
        /// </summary>
        /// <param name="mobile">The mobile.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task RemindPasswordAsync(string mobile, CancellationToken cancellationToken);

        /// <summary>
        /// Reminds the confirm code asynchronous.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="user">The user.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task RemindConfirmCodeAsync(string code, User user, CancellationToken cancellationToken);

        /// <summary>
        /// Reminds the change password asynchronous.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task RemindChangePasswordAsync(string password, CancellationToken cancellationToken);
    }
}
