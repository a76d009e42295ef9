/*
 * Exercises the caller-facing account and administration flows end to end. Each test builds a
 * fresh kernel from the shared ServerFixture, calls the services that kernel resolves, and checks
 * the outcome through IAppContext or by logging in again from another new kernel. Flows that send
 * an SMS go through SmsCode, which captures console output while the call runs and pulls the code
 * out with a regex. The next step of the same flow then uses that code, so every step depends on
 * the one before it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Access;
using GalsaNix.Services.Context;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Login;
using GalsaNix.Services.Models;
using GalsaNix.Services.Registration;
using GalsaNix.Services.Server;
using GalsaNix.Services.UserProfile;
using Ninject;
using Xunit;
using static InstallApp.Tests.Server.ServerFixture;

namespace InstallApp.Tests.Server
{
    /// <summary>
    /// The jobs part 003 offers its callers that no screen reaches (prelogin, registration, password reminder,
    /// profile, access administration, door properties), through its services as the Ninject modules join them,
    /// against the server replacement.
    /// </summary>
    public class CallerJobsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// xUnit creates this fixture once for the class and passes the same instance to every test
        /// constructor here, so all tests talk to one server process.
        /// </summary>
        readonly ServerFixture server;
        /// <summary>
        /// Short alias so calls read as None; no test here ever cancels.
        /// </summary>
        static readonly CancellationToken None = CancellationToken.None;

        public CallerJobsTests(ServerFixture server)
        {
            this.server = server;
        }

        // The server replacement runs in this process and writes each SMS it stands for to the console.
        static async Task<string> SmsCode(string mobile, Func<Task> send)
        {
            // The real writer is kept so the finally block can restore it even if send throws;
            // without that, all later console output of the process would keep going into this
            // buffer.
            var console = Console.Out;
            var output = new StringWriter();
            // Synchronized because the server writes from its own request threads while the test
            // is awaiting send.
            Console.SetOut(TextWriter.Synchronized(output));
            try { await send(); }
            finally { Console.SetOut(console); }
            // Regex.Escape keeps the leading '+' literal; for output "SMS to +4533333333: code
            // 482913" this returns "482913". If no SMS to this number was written, Groups[1].Value
            // is an empty string rather than an exception.
            return Regex.Match(output.ToString(), "SMS to " + Regex.Escape(mobile) + @": code (\d+)").Groups[1].Value;
        }

        [Fact]
        public async Task PreloginThenCode_LogsIntoTheCustomerChosen_ThenChangesCustomer()
        {
            // NewApp gives a kernel with its own empty settings, so no session from another test
            // carries over.
            var app = server.NewApp();
            var login = app.Get<ILoginService>();
            var access = app.Get<IAccessManager>();
            string pretoken = null;
            // The password step returns only a pretoken and triggers the SMS, with customer "4"
            // chosen. The pretoken is captured inside the lambda because SmsCode returns the code,
            // not the call's result.
            var code = await SmsCode("+4533333333", async () => pretoken = (await login.PreLoginAsync("owner", "ownerpass", "4", None)).Pretoken);

            // Pretoken plus SMS code completes the login and fills IAppContext for this kernel.
            await login.LoginAsync(pretoken, code, ServerFixture.PhoneBluetoothAddress, None);
            var context = app.Get<IAppContext>();
            Assert.Equal(4, context.SecurityConfig.Customer.Id);
            // With customer 4 chosen, the user list holds owner alone.
            Assert.Equal(new[] { "owner" }, (await access.GetUsers(None)).Select(u => u.Login));

            // The customer is taken from context.Customers as loaded at login; Single throws if
            // customer 3 is not among them.
            await login.ChangeCustomerAsync(context.Customers.Single(c => c.Id == 3), None);
            Assert.Equal(3, context.SecurityConfig.Customer.Id);
            // After the switch the user list is the one for customer 3, which includes guest.
            Assert.Contains("guest", (await access.GetUsers(None)).Select(u => u.Login));
        }

        [Fact]
        public async Task Registration_MobileCodePasswordProfile_ThenTheNewUserLogsIn()
        {
            const string mobile = "+4566666666";
            var registration = server.NewApp().Get<IRegistrationService>();
            // The SMS must go out during ConfirmMobileNumberAsync, which also has to return true.
            var code = await SmsCode(mobile, async () => Assert.True(await registration.ConfirmMobileNumberAsync(mobile, ServerFixture.PhoneBluetoothAddress, None)));
            // No token is passed between these steps, so only the order of calls on this one
            // service instance ties code, password and profile together.
            Assert.Equal(mobile, (await registration.ConfirmActivationCodeAsync(code, None)).Mobile);
            await registration.ConfirmPasswordAsync("hanspass", None);
            // CreateProfileAsync returns the created customer, whose Id is compared with the one
            // seen at the next login.
            var customer = await registration.CreateProfileAsync(new User { FirstName = "Hans", LastName = "Krog", Customer = new Customer { Name = "Krog Home" } }, None);

            var app = server.NewApp();
            // The new user logs in with the mobile number as the login name.
            await LogIn(app, mobile, "hanspass");
            var context = app.Get<IAppContext>();
            Assert.Equal(("Hans", "Krog"), (context.User.FirstName, context.User.LastName));
            // A customer created through registration comes back with type PRIVATE; Type is
            // nullable, hence .Value.
            Assert.Equal((customer.Id, "Krog Home", CustomerType.PRIVATE), (context.SecurityConfig.Customer.Id, context.SecurityConfig.Customer.Name, context.SecurityConfig.Customer.Type.Value));
        }

        [Fact]
        public async Task ForgottenPassword_OneOfTheUsersOfTheMobileGetsANewOne()
        {
            var profile = server.NewApp().Get<IUserProfileManager>();
            // Both owner and guest are registered with this mobile number.
            var code = await SmsCode("+4533333333", () => profile.RemindPasswordAsync("+4533333333", None));
            // Owner and guest share the mobile number: the server names them and the caller picks one.
            var several = await Assert.ThrowsAsync<MultipleUserException>(() => profile.RemindConfirmCodeAsync(code, null, None));
            // The same code is sent again, now with the chosen user; the refused first call did
            // not use it up.
            await profile.RemindConfirmCodeAsync(code, several.Users.Single(u => u.Login == "guest"), None);
            // No code or user is passed here, so the password goes to the user picked in the
            // previous call.
            await profile.RemindChangePasswordAsync("guestnew", None);

            // The old password must now be refused with a ServerException before the new one is
            // accepted.
            await Assert.ThrowsAsync<ServerException>(() => LogIn(server.NewApp(), "guest", "guestpass"));
            await LogIn(server.NewApp(), "guest", "guestnew");
        }

        [Fact]
        public async Task ProfileUpdateAndPasswordChange_HoldAtTheNextLogin()
        {
            var app = server.NewApp();
            // No other test in this file logs in as tech3, so changing its password here does not
            // affect the other logins.
            await LogIn(app, "tech3", "tech3pass");
            // The context's User object is edited in place and sent back as the profile.
            var user = app.Get<IAppContext>().User;
            user.FirstName = "Evy";
            user.Mobile = "+4544444445";
            await app.Get<IUserProfileManager>().UpdateProfileAsync(user, None);
            // The current password has to be given along with the new one.
            await app.Get<IUserProfileManager>().UpdatePasswordAsync("tech3pass", "tech3new", None);

            // A fresh kernel with empty settings shows that the server stored the changes, not
            // just this app's context.
            var next = server.NewApp();
            await LogIn(next, "tech3", "tech3new");
            Assert.Equal(("Evy", "+4544444445"), (next.Get<IAppContext>().User.FirstName, next.Get<IAppContext>().User.Mobile));
        }

        [Fact]
        public async Task AccessAdministration_AsPrivateOwner()
        {
            var app = server.NewApp();
            // Owner logs in for customer "3", the customer where guest also appears.
            await LogIn(app, "owner", "ownerpass", "3");
            var access = app.Get<IAccessManager>();
            var guest = (await access.GetUsersAndAddressesAsync(None)).Single(u => u.User.Login == "guest");
            // Gate is the one address guest currently has access to; Single throws if guest has
            // none or more than one.
            var gate = guest.Addresses.Single(a => a.IsOn).Address;

            // The new user's login is its mobile number, as the door's user list shows below.
            var created = await access.CreateUserAsync("+4577777777", "Gry", "Lund", None);
            await access.GiveAccessAsync(new[] { created }, gate, None);
            await access.RemoveAccessAsync(guest.User, gate, None);
            await access.UpdateUserAsync(created.Id, "Gry", "Lund-Hansen", None);
            await access.ChangeNotificationSettingsAsync(guest.User, true, None);
            await access.ChangeAdminRightsAsync(guest.User, true, None);
            await access.UpdateAddressLabelAsync(gate.Id, "Garden gate", None);

            // All the changes are read back in one other call, GetDoorsAndUsersAsync, for the gate
            // door.
            var door = (await access.GetDoorsAndUsersAsync(None)).Single(d => d.Address.Id == gate.Id);
            Assert.Equal("Garden gate", door.Address.Name);
            // Guest lost access, so only owner and the new user are on, in the order the server
            // lists them.
            Assert.Equal(new[] { "owner", "+4577777777" }, door.Users.Where(u => u.IsOn).Select(u => u.User.Login));
            Assert.Equal("Lund-Hansen", door.Users.Single(u => u.User.Id == created.Id).User.LastName);
            var guestNow = door.Users.Single(u => u.User.Login == "guest").User;
            // The flags are read from the reloaded user, not from guest.User, which was fetched
            // before the changes.
            Assert.True(access.IsAdmin(guestNow) && access.HasNotifications(guestNow));

            await access.RemoveUserAsync(created.Id, None);
            // After removal the user no longer appears in the customer's user list.
            Assert.DoesNotContain(created.Id, (await access.GetUsers(None)).Select(u => u.Id));
        }

        [Fact]
        public async Task DoorProperties_AddedAndUpdated_AreKeptAtTheNextLogin()
        {
            var app = server.NewApp();
            await LogIn(app, "tech1", "tech1pass");
            var doorProperties = app.Get<IDoorPropertiesService>();
            // Bit 2 identifies the property; every later call addresses it by that bit.
            await doorProperties.AddDoorProperty(new DoorProperty { Bit = 2, Name = "KEEP_SHUT", Priority = 3, ActionTypes = new HashSet<DoorActionType> { DoorActionType.OPEN } }, None);
            // The update renames it, sets CanBeHidden and adds LOCK to the action types.
            await doorProperties.UpdateDoorProperties(new List<DoorProperty>
            {
                new DoorProperty { Bit = 2, Name = "KEEP_CLOSED", CanBeHidden = true, Priority = 3, ActionTypes = new HashSet<DoorActionType> { DoorActionType.OPEN, DoorActionType.LOCK } }
            }, None);
            await doorProperties.UpdateUserDoorProperties(new List<UserDoorProperty> { new UserDoorProperty { Bit = 2, Name = "KEEP_CLOSED", Value = false } }, None);
            // The customer 1 setting turns CanBeHidden back to false, which is what the reloaded
            // property shows below.
            await doorProperties.UpdateCustomerUserDoorProperties(new List<CustomerDoorProperty> { new CustomerDoorProperty { Bit = 2, CanBeHidden = false } }, 1, None);
            // Address 201 gets value 4, which reads back as the string "4".
            await doorProperties.UpdateAddressDoorProperty(201, 4, None);

            Assert.Equal("KEEP_CLOSED", (await doorProperties.GetDoorProperties(None)).Single(p => p.Bit == 2).Name);
            Assert.False((await doorProperties.GetCustomerDoorProperties(1, None)).Single().CanBeHidden);
            Assert.Equal("4", await doorProperties.GetAddressDoorProperty(201, None));

            var images = new ConcurrentDictionary<string, byte[]>();
            // A restart: a new kernel with its own settings and an images dictionary that the
            // file-system double fills as images are saved.
            var next = server.NewApp(savedImages: images);
            // Resolved before LogIn, because the loaded list is read from this instance
            // afterwards.
            var loaded = next.Get<IDoorPropertiesService>();
            await LogIn(next, "tech1", "tech1pass");
            // Polls up to 200 times at 100 ms, about 20 seconds, until three images are saved. The
            // loop itself raises no error on timeout.
            for (var i = 0; i < 200 && images.Count < 3; i++) { await Task.Delay(100); }
            var added = loaded.DoorProperties.Single(p => p.Bit == 2);
            // CanBeHidden follows the customer setting (false) rather than the update (true), and
            // DontShowAgain is true.
            Assert.Equal(("KEEP_CLOSED", false, true), (added.Name, added.CanBeHidden, added.DontShowAgain));
            // Images are keyed by the property's ImageToken; only the first byte of the saved data
            // is checked.
            Assert.Equal(0x89, images[added.ImageToken][0]);
        }
    }
}
