/*
 * Keeps local copies of users, addresses and access keys fetched from the server, and turns them
 * into user-by-address and address-by-user grids where each cell says whether a key links the
 * pair. Reads refresh all three lists concurrently through UpdateAllAsync. Grant and revoke calls
 * send the change to the server and then patch the cached Keys list in place. The three lists stay
 * null until first loaded, so grant, revoke and cached reads depend on an earlier refresh. The
 * notification, admin role, user create, update and delete, and address label calls pass straight
 * to the server without touching the caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Context;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using Ninject;

namespace GalsaNix.Services.Access
{
    /// <summary>
    /// View model pairing one user with every cached address; a new one is built on each
    /// GetUsersAndAddressesAsync call.
    /// </summary>
    public class UserModel
    {
        public User User { get; set; }

        /// <summary>
        /// One entry per cached address, in the order of the Addresses list.
        /// </summary>
        public AddressModel[] Addresses { get; set; }
    }

    /// <summary>
    /// One cell of the user grid: an address and whether the owning user holds a key to it.
    /// </summary>
    public class AddressModel
    {
        public Address Address { get; set; }

        /// <summary>
        /// True when at least one cached key links this address to the user of the enclosing
        /// UserModel.
        /// </summary>
        public bool IsOn { get; set; }
    }

    internal class AccessManager : IAccessManager
    {
        private readonly IAppContext AppContext;

        private readonly ITalvatroServer TalvatroServer;

        /// <summary>
        /// Caches filled by GetUsersAsync, GetAddressesAsync and GetKeysAsync, each replaced as a
        /// whole on refresh; Keys is also edited by the grant and revoke methods.
        /// </summary>
        private List<Address> Addresses;

        private List<Key> Keys;

        private List<User> Users;

        public AccessManager(ITalvatroServer talvatroServer, IAppContext appContext)
        {
            TalvatroServer = talvatroServer;
            AppContext = appContext;
        }

        public bool IsAdmin(User user)
        {
            // True if any one of the user's roles is flagged admin; a user with no roles is not an
            // admin.
            return user.Roles.Any(role => role.IsAdmin);
        }

        public bool HasNotifications(User user)
        {
            // Compares each notification's notifier with the signed-in user id from AppContext, so
            // the answer depends on who is logged in, not only on the user passed in.
            return user.DoorNotifications.Any(notification => notification.Notifier.Id == AppContext.UserId);
        }

        public async Task<UserModel[]> GetUsersAndAddressesAsync(CancellationToken cancellationToken)
        {
            // Refreshes all three caches before building, so the grid reflects the server at call
            // time.
            await UpdateAllAsync(cancellationToken).ConfigureAwait(false);
            // Cost is users × addresses × keys checks: 10 users, 5 addresses and 40 keys take up
            // to 2,000 key tests. Keys with a null Address are skipped, so they never switch a
            // cell on.
            return Users.Select(user => new UserModel
            {
                User = user,
                Addresses =
                    Addresses.Select(address => new AddressModel
                    {
                        Address = address,
                        IsOn = Keys.Any(key => (key.Address != null) && (key.Address.Id == address.Id) && (key.User.Id == user.Id))
                    }).ToArray()
            }).ToArray();
        }

        public async Task<DoorModel[]> GetDoorsAndUsersAsync(CancellationToken cancellationToken)
        {
            await UpdateAllAsync(cancellationToken).ConfigureAwait(false);
            // Same grid as GetUsersAndAddressesAsync turned around: one DoorModel per address,
            // each listing every user with the same key test.
            return Addresses.Select(address => new DoorModel
            {
                Address = address,
                Users =
                    Users.Select(user => new DoorUserModel
                    {
                        User = user,
                        IsOn = Keys.Any(key => (key.Address != null) && (key.Address.Id == address.Id) && (key.User.Id == user.Id))
                    }).ToArray()
            }).ToArray();
        }

        public async Task GiveAccessAsync(User user, Address address, CancellationToken cancellationToken)
        {
            // Sends one key for the pair and appends the key the server returns, so later grid
            // builds see the grant without a refresh; Keys must already be loaded.
            var key = await TalvatroServer.PostAsync<Key, Key>("/private/key", new Key
            {
                Address = address,
                User = user
            }, cancellationToken);
            Keys.Add(key);
        }

        public async Task GiveAccessAsync(User user, Address[] addresses, CancellationToken cancellationToken)
        {
            // Builds one key per address for the same user and sends them all in a single request;
            // an empty array still makes the request, with an empty list.
            var addedKeys = await TalvatroServer.PostAsync<List<Key>, List<Key>>("/private/keys", (from address in addresses
                                                                          select new Key
                                                                          {
                                                                              Address = address,
                                                                              User = user
                                                                          }).ToList(), cancellationToken);
            // Appends what the server returned, not the locally built keys.
            Keys.AddRange(addedKeys);
        }

        public async Task GiveAccessAsync(User[] users, Address address, CancellationToken cancellationToken)
        {
            // Mirror of the overload above: one key per user for a single address, in one request.
            var addedKeys = await TalvatroServer.PostAsync<List<Key>, List<Key>>("/private/keys", (from user in users
                                                                          select new Key
                                                                          {
                                                                              Address = address,
                                                                              User = user
                                                                          }).ToList(), cancellationToken);
            Keys.AddRange(addedKeys);
        }

        public async Task RemoveAccessAsync(User user, Address address, CancellationToken cancellationToken)
        {
            // Picks every cached key for the pair, so duplicates are revoked together; keys with
            // no address are left alone.
            var keysToRemove = Keys.Where(key => (key.Address != null) && (key.User.Id == user.Id) && (key.Address.Id == address.Id)).ToList();
            // The server delete runs first; if it throws, the cache is left unchanged.
            await TalvatroServer.DeleteAsync("/private/keys", keysToRemove, cancellationToken);
            // Except finds the keys because keysToRemove holds the same instances taken from Keys;
            // the result is a new list.
            Keys = Keys.Except(keysToRemove).ToList();
        }

        public Task ChangeNotificationSettingsAsync(User user, bool HasNotifications, CancellationToken cancellationToken)
        {
            // The notifier record carries the user id in both Id and UserId; the response is not
            // kept and no cache is touched.
            return TalvatroServer.PutAsync<DoorNotification, DoorNotification>("/private/users/notification", new DoorNotification
            {
                Enabled = HasNotifications,
                User = new DoorNotificationUser
                {
                    Id = user.Id,
                    UserId = user.Id
                }
            }, cancellationToken);
        }

        public Task ChangeAdminRightsAsync(User user, bool IsAdmin, CancellationToken cancellationToken)
        {
            // For user 42 this gives "/private/users/42/roles/admin"; the same URL grants with PUT
            // and revokes with DELETE, both without a body.
            var URL = string.Format("/private/users/{0}/roles/admin", user.Id);
            if (!IsAdmin)
            {
                return TalvatroServer.DeleteAsync<object>(URL, null, cancellationToken);
            }
            return TalvatroServer.PutAsync<object, object>(URL, null, cancellationToken);
        }

        public Task UpdateUserAsync(int id, string firstName, string lastName, CancellationToken cancellationToken)
        {
            // Sends only the id and names; the cached Users list is not updated, so a later
            // refresh is needed to see the change.
            return TalvatroServer.PutAsync<User, User>("/private/users", new User
            {
                Id = id,
                FirstName = firstName,
                LastName = lastName
            }, cancellationToken);
        }

        public Task RemoveUserAsync(int id, CancellationToken cancellationToken)
        {
            // Deletes by id in the URL with no body; cached users and keys keep the removed user
            // until the next refresh.
            return TalvatroServer.DeleteAsync<object>(string.Format("/private/users/{0}", id), null, cancellationToken);
        }

        public Task<User> CreateUserAsync(string mobile, string firstName, string lastName, CancellationToken cancellationToken)
        {
            // Returns the user the server created; it is not added to the Users cache.
            return TalvatroServer.PostAsync<User, User>("/private/users", new User
            {
                Mobile = mobile,
                FirstName = firstName,
                LastName = lastName
            }, cancellationToken);
        }

        public Task<Address> UpdateAddressLabelAsync(int id, string label, CancellationToken cancellationToken)
        {
			// The raw label string is the request body, and the updated Address comes back.
			return TalvatroServer.PostAsync<Address, string>(string.Format("/private/addresses/{0}/label", id), label, cancellationToken);
        }

        public async Task<Address[]> GetAddresses(CancellationToken cancellationToken, bool useCached = false)
        {
            // With useCached false, the default, the list is fetched again first; with true it
            // must already have been loaded by an earlier call.
            if (!useCached)
            {
                await GetAddressesAsync(cancellationToken);
            }

            return Addresses.ToArray();
        }

        public async Task<User[]> GetUsers(CancellationToken cancellationToken, bool useCached = false)
        {
            // Same pattern as GetAddresses, applied to users.
            if (!useCached)
            {
                await GetUsersAsync(cancellationToken);
            }

            return Users.ToArray();
        }

        private Task UpdateAllAsync(CancellationToken cancellationToken)
        {
            // All three requests start before any is awaited, so they run side by side; WhenAll
            // fails if any one fails, though the others may still have replaced their caches.
            var getUsersTask = GetUsersAsync(cancellationToken);
            var getAddressesTask = GetAddressesAsync(cancellationToken);
            var getKeysTask = GetKeysAsync(cancellationToken);

            return Task.WhenAll(new[] { getUsersTask, getAddressesTask, getKeysTask });
        }

        private async Task GetUsersAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Clearing first means readers during the await see an empty list, and if the request
            // throws the cache stays empty rather than holding old data.
            Users = new List<User>();
            var users = await TalvatroServer.GetAsync<List<User>>("/private/users", cancellationToken).ConfigureAwait(false);
            Users = users;
        }

        private async Task GetAddressesAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Same clear-then-fetch pattern as GetUsersAsync.
            Addresses = new List<Address>();
            var addresses = await TalvatroServer.GetAsync<List<Address>>("/private/addresses", cancellationToken).ConfigureAwait(false);
            Addresses = addresses;
        }

        private async Task GetKeysAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Same clear-then-fetch pattern as GetUsersAsync.
            Keys = new List<Key>();
            var keys = await TalvatroServer.GetAsync<List<Key>>("/private/keys", cancellationToken).ConfigureAwait(false);
            this.Keys = keys;
        }
    }
}
