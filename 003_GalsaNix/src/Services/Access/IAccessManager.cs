/*
 * Declares the asynchronous operations for managing users, the addresses each user may access,
 * per-user admin and notification flags, user records and address labels. Every operation that can
 * be awaited takes a CancellationToken.
 */
using GalsaNix.Services.Models;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GalsaNix.Services.Access
{
    public interface IAccessManager
    {
        Task<UserModel[]> GetUsersAndAddressesAsync(CancellationToken cancellationToken);
        Task<DoorModel[]> GetDoorsAndUsersAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Three overloads cover one user to one address, one user to many addresses, and many
        /// users to one address; there is no many-to-many form.
        /// </summary>
        Task GiveAccessAsync(User user, Address address, CancellationToken cancellationToken);
        Task GiveAccessAsync(User user, Address[] addresses, CancellationToken cancellationToken);
        Task GiveAccessAsync(User[] users, Address address, CancellationToken cancellationToken);

        Task RemoveAccessAsync(User user, Address address, CancellationToken cancellationToken);//->remove address from user

        /// <summary>
        /// These two checks are synchronous and take no token, unlike the rest of the interface.
        /// </summary>
        bool IsAdmin(User user);
        bool HasNotifications(User user);

        Task ChangeNotificationSettingsAsync(User user, bool HasNotifications, CancellationToken cancellationToken);
        Task ChangeAdminRightsAsync(User user, bool IsAdmin, CancellationToken cancellationToken);

        Task UpdateUserAsync(int id, String firstName, String lastName, CancellationToken cancellationToken);
        /// <summary>
        /// Creation returns the new User, while update and removal identify the user only by its
        /// int id.
        /// </summary>
        Task<User> CreateUserAsync(string mobile, string firstName, string lastName, CancellationToken cancellationToken);
        Task RemoveUserAsync(int id, CancellationToken cancellationToken);
        Task<Address> UpdateAddressLabelAsync(int id, String label, CancellationToken cancellationToken);

        /// <summary>
        /// useCached defaults to false, so callers that omit it do not ask for cached data. The
        /// token comes first because C# requires optional parameters to be last.
        /// </summary>
        Task<Address[]> GetAddresses(CancellationToken cancellationToken, bool useCached = false);
        Task<User[]> GetUsers(CancellationToken cancellationToken, bool useCached = false);
    }
}
