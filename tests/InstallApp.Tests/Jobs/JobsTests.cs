/*
 * Each test drives the app end to end as a person would, through Phone.Run: the steps run on
 * Phone's UI thread, reach the AppFixture as phone.App, resolve services from its Ninject kernel
 * and tap dashboard commands or execute view-model commands. Because the app works asynchronously,
 * the steps poll with phone.Until or Shown instead of asserting at once. Dialogs are answered
 * through phone.Answer, and their texts gather in phone.Said. The xUnit collection keeps these
 * tests from running in parallel with the others in it, since they share static hooks such as
 * Console.Out, CrossMedia.PhotoSource and the Bluetooth adapter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content.PM;
using GalsaNix.Services;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.CommentsAndQuestions;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels;
using InstallApp.CoreNew.ViewModels.DahboardCommands;
using InstallApp.CoreNew.ViewModels.Dashboard;
using InstallApp.CoreNew.ViewModels.JobAddresses;
using InstallApp.CoreNew.ViewModels.JobAddresses.History;
using InstallApp.CoreNew.ViewModels.JobAddresses.LinkedAddressesManagement;
using InstallApp.CoreNew.ViewModels.Jobs;
using InstallApp.CoreNew.ViewModels.Login;
using InstallApp.Droid.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Ninject;
using Plugin.Media;
using SkiaSharp;
using Xunit;

namespace InstallApp.Tests.Jobs
{
    /// <summary>
    /// The jobs that need no unit nearby, from the app's start as a person reaches them: the presenter gives the
    /// screens, the test gives the person's taps and the answers to dialogs.
    /// </summary>
    [Collection("BluetoothAir")]
    public class JobsTests
    {
        /// <summary>The person's steps on the phone; each wait gives up after 15 s.</summary>
        static void Run(Func<Phone, Task> steps) => Phone.Run(steps, 15000);

        /// <summary>
        /// A wrong password leaves no session, and a right one logs in customer 1. The missing DFU
        /// module makes the app open a market link, the update command opens the update address,
        /// and logging out returns to the login screen with the user name kept.
        /// </summary>
        [Fact]
        public void PasswordLoginOffersTheDfuModuleThenUpdateAndLogout() => Run(async phone =>
        {
            var app = phone.App;
            // The DFU module app is missing, as the app's own service finds.
            PackageManager.Uninstall(ExternalDFUService.PACKAGE_NAME);
            app.Kernel.Rebind<IExternalDFUService>().To<ExternalDFUService>();
            // The phone has no other apps: the intents started for them are shown on its console.
            var console = Console.Out;
            var screen = new StringWriter();
            // The Synchronized wrapper serializes writes from any thread, while Until reads the
            // text through the StringWriter.
            Console.SetOut(TextWriter.Synchronized(screen));

            // TryLogIn returns as soon as login is tapped, so the wait also needs IsBusy to be
            // false. Only then is the session check below made after the failed attempt has ended.
            var login = await phone.TryLogIn("tech1", "wrong");
            await phone.Until(() => phone.Said.Contains("ShowOkMessage: Wrong user name or password") && !login.IsBusy);
            Assert.False(app.Kernel.Get<ISessionManager>().IsSessionAlive);
            var dashboard = await phone.LogIn();
            Assert.True(app.Kernel.Get<ISessionManager>().IsSessionAlive);
            var user = app.Kernel.Get<global::GalsaNix.Services.Context.IAppContext>().User;
            Assert.Equal("tech1", user.Login);
            Assert.Equal(1, user.Customer.Id);
            // The market intent is written asynchronously after login, once the DFU check reports
            // the module missing, so it is polled for.
            await phone.Until(() => screen.ToString().Contains("start activity: android.intent.action.VIEW market://details?id=" + ExternalDFUService.PACKAGE_NAME));

            phone.Tap<UpdateAppDashboardCommand>(dashboard);
            // The update intent is asserted without waiting, so the tap must write it before
            // returning; the console is restored first, so a failing assert leaves the real
            // console in place.
            Console.SetOut(console);
            Assert.Contains("start activity: android.intent.action.VIEW http://127.0.0.1/update", screen.ToString());
            phone.Tap<LogoutDashboardCommand>(dashboard);
            await phone.Until(() => app.Views.Top is LoginViewModel);
            Assert.False(app.Kernel.Get<ISessionManager>().IsSessionAlive);
            // After logout the login screen keeps the name of the last user.
            Assert.Equal("tech1", ((LoginViewModel)app.Views.Top).LoginName);
        });

        /// <summary>
        /// A session token saved by an earlier run, together with a recent server time, makes the
        /// app start straight to the dashboard with a new login.
        /// </summary>
        [Fact]
        public void StartWithALiveSessionLeftOnThePhoneReloginsToTheDashboard() => Run(async phone =>
        {
            var app = phone.App;
            // An earlier run of the app logged in and kept its session and its last contact with the server.
            string token;
            using (var web = new HttpClient())
            {
                // This logs in directly against the fixture's server, outside the app, to get a
                // token of the kind an earlier run would have stored.
                var answer = await web.PostAsync(app.Url + "/api/login", new StringContent(
                    "{\"userName\":\"tech1\",\"password\":\"tech1pass\",\"customer\":{\"id\":1}}", System.Text.Encoding.UTF8, "application/json"));
                token = (string)Newtonsoft.Json.Linq.JObject.Parse(await answer.Content.ReadAsStringAsync())["token"];
            }
            var session = app.Kernel.Get<ISessionManager>();
            session.SaveSessionToken(token, 60);
            // The last contact with the server is stamped as now, in Unix milliseconds.
            app.Kernel.Get<ITalvatroServerDateTimeHelper>().ServerTimeUtcMillisecondsUnix = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

            // The app is started through MvvmCross's app start, as on a launch.
            Mvx.Resolve<IMvxAppStart>().Start();
            await phone.Until(() => app.Views.Top is DashboardViewModel);
            // A token different from the saved one shows that the app logged in again instead of
            // reusing the old session.
            Assert.NotEqual(token, session.SessionToken);
            Assert.True(session.IsSessionAlive);
            Assert.Equal(10, app.Kernel.Get<global::GalsaNix.Services.Context.IAppContext>().UserId);
        });

        /// <summary>
        /// The external login runs twice, with a logout between the rounds. The second round shows
        /// that a login screen left over from the first round does not also handle the result, and
        /// that the customer is remembered.
        /// </summary>
        [Fact]
        public void ExternalSignInThroughTheProviderRemembersTheCustomerAndSignsInAgainAfterLogout() => Run(async phone =>
        {
            var app = phone.App;
            for (var round = 0; round < 2; round++)
            {
                var login = (LoginViewModel)app.Views.Top;
                login.PrivacyPolicy = true;
                login.ExternalLoginCommand.Execute(null);
                var choose = app.Views.Get<ChooseAuthMethodViewModel>();
                choose.CustomerId = "c-1";
                choose.GetAuthMethodsCommand.Execute(null);
                // The authentication methods load asynchronously; exactly one is expected, and the
                // one whose Local is not true (false or null) is picked.
                await phone.Until(() => choose.AuthMethods?.Count == 1);
                choose.SelectAuthMethodCommand.Execute(choose.AuthMethods.Single(p => p.Local != true));

                // The web view: the provider's page redirects to the app's address with the token.
                var web = app.Views.Get<ExternalAuthViewModel>();
                // This is the provider's authorize address that the web view would load, with the
                // redirect going back to the app's host at /external_auth.
                var url = app.Url + "/oauth?response_type=token&client_id=installapp&redirect_uri=" + Uri.EscapeDataString(web.Host + "/external_auth")
                          + "&provider=" + web.AuthProvider.Name;
                // Redirects are not followed, so the Location header carrying the token can be
                // read.
                using (var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
                {
                    var redirect = (await browser.GetAsync(url)).Headers.Location.ToString();
                    // Everything after the first "access_token=" in the redirect is passed on as
                    // the web view's result; a redirect without it throws here.
                    web.WebViewResult(redirect.Split("access_token=")[1], null, null, null);
                }
                await phone.Until(() => app.Views.Top is DashboardViewModel);
                Assert.Equal("Bo", app.Kernel.Get<global::GalsaNix.Services.Context.IAppContext>().User.FirstName);
                // Once signed in, the screen for choosing a method has been closed.
                Assert.DoesNotContain(choose, app.Views.Shown);
                // Only the login screen shown handles the result: the one of the first round takes no part.
                await Task.Delay(300);
                Assert.True(app.Kernel.Get<ISessionManager>().IsSessionAlive);
                Assert.DoesNotContain(phone.Said, s => s.StartsWith("ShowOkMessage"));

                phone.Tap<LogoutDashboardCommand>((DashboardViewModel)app.Views.Top);
                await phone.Until(() => app.Views.Top is LoginViewModel);
                // After logout the login screen shows customer id "1", not the "c-1" typed on the
                // choosing screen.
                Assert.Equal("1", ((LoginViewModel)app.Views.Top).CustomerId);
            }
        });

        /// <summary>
        /// This covers the job list and its search, the new-job web page, a job's addresses with
        /// their search and grouping, and an address's dashboard.
        /// </summary>
        [Fact]
        public void JobListSearchNewJobPageJobAddressesAndTheAddressDashboard() => Run(async phone =>
        {
            var app = phone.App;
            phone.Tap<ShowJobsDashboardCommand>(await phone.LogIn());
            var list = await phone.Shown<JobListViewModel>();
            await phone.Until(() => list.Jobs?.Count() == 2);
            // The list is in the order 301, then 300.
            Assert.Equal(new[] { 301, 300 }, list.Jobs.Select(j => j.Id));
            list.SearchText = "HAVNE";
            // Filtering is asserted right after SearchText is set, so the list must update
            // synchronously.
            Assert.Equal(300, list.Jobs.Single().Id);
            list.SearchText = "nowhere";
            Assert.Empty(list.Jobs);
            Assert.Equal(InstallApp.CoreNew.Strings.JobList.NoFilteredJobs, list.Text);

            Assert.True(list.CanAddJob);
            list.AddJobCommand.Execute(null);
            // The new-job page URL carries the current session token at its end.
            Assert.EndsWith("/locksmith/index.html?token=" + app.Kernel.Get<ISessionManager>().SessionToken, app.Views.Get<NewJobViewModel>().Url);
            using (var browser = new HttpClient())
            {
                // Only the path and query are kept and requested against app.Url, so the page
                // comes from the fixture's server.
                var page = new Uri(app.Views.Get<NewJobViewModel>().Url).PathAndQuery;
                Assert.Contains("New install job", await browser.GetStringAsync(app.Url + page));
                // Appending "0" spoils the token, and the server then refuses the page with 401.
                Assert.Equal(System.Net.HttpStatusCode.Unauthorized, (await browser.GetAsync(app.Url + page + "0")).StatusCode);
            }

            list.SearchText = "";
            list.OpenJobCommand.Execute(list.Jobs.Single(j => j.Id == 300));
            var job = await phone.Shown<JobViewModel>();
            // Job 300 has three addresses: two new ones in one group and one completed.
            await phone.Until(() => job.FilteredAddresses?.Count() == 3);
            Assert.Equal(2, job.NewAddresses.Single().Count());
            Assert.Single(job.CompletedAddresses.Single());
            job.SearchText = "1b";
            Assert.Equal(401, job.FilteredAddresses.Single().JobAddress.Id);
            job.SearchText = "nowhere";
            Assert.Equal(InstallApp.CoreNew.Strings.Job.NoFilterResults, job.Text);

            job.SearchText = "";
            job.OpenAddressCommand.Execute(job.FilteredAddresses.Single(a => a.JobAddress.Id == 400));
            var address = app.Views.Get<JobAddressViewModel>();
            // The cancel command appears only once the address's dashboard commands have loaded,
            // so it serves as the ready signal.
            await phone.Until(() => address.DashboardCommands.OfType<CancelJobAddressDashboardCommand>().Any());
            Assert.True(address.HasWizard);
            foreach (var type in new[] { typeof(AddressHistoryDashboardCommand), typeof(LinkedAddresssesDashboardCommand), typeof(ManageLinkedAddressesDashboardCommand) })
                Assert.Contains(address.DashboardCommands, c => c.GetType() == type);

            // Addresses not yet planned group by street, else by country, each in one group; one with neither has its own.
            var jobAddresses = job.FilteredAddresses.Select(a => a.JobAddress).OrderBy(a => a.Id).ToList();
            // With StartDate cleared, every address counts as not yet planned. Ordered by id, 400
            // keeps its street, 401 keeps only its country and 402 has neither, giving the groups
            // "Havnegade 1", "DK" and null in that order.
            jobAddresses.ForEach(a => a.StartDate = null);
            jobAddresses[1].Address.Street = null;
            jobAddresses[2].Address.Street = jobAddresses[2].Address.Country = null;
            Assert.Equal(new[] { "Havnegade 1", "DK", null }, job.AllAddresses.Select(group => group.Street));
            Assert.Equal(new[] { 400, 401, 402 }, job.AllAddresses.SelectMany(group => group).Select(a => a.JobAddress.Id));
        });

        /// <summary>
        /// The first cancel is declined and writes nothing. The second is confirmed, records the
        /// reason and the selected tool bundle in the history, and the address is then restored.
        /// </summary>
        [Fact]
        public void CancelAnAddressWithUsedToolsAndReasonThenRestoreIt() => Run(async phone =>
        {
            var app = phone.App;
            var confirm = false;
            // The tool-bundle dialog returns the first bundle of the first group, and the input
            // dialog gives the reason. Yes/no follows confirm, which starts false. A null answer
            // lets Phone's default answers apply.
            phone.Answer = (name, args) =>
            {
                switch (name)
                {
                    case "ShowToolBundleSelectionAsync": return Task.FromResult(((IEnumerable<InstallApp.CoreNew.ViewModels.Wizard.BaseWizards.ToolBundleGroupViewModel>)args[1]).First().Take(1));
                    case "ShowInputDialogAsync": return Task.FromResult("Door blocked");
                    case "ShowYesNoQuestionAsync": return Task.FromResult(confirm);
                    default: return null;
                }
            };
            var address = await phone.OpenAddress(300, 400);
            // The selection dialog needs bundles for this unit type, and they load in the
            // background.
            await phone.Until(() => app.Kernel.Get<IToolBundlesService>().HasToolBundlesFor(UnitType.MOTORLOCK_V2_BLE));
            var history = app.Kernel.Get<ICommentsAndQuestionsService>();

            var cancel = phone.Tap<CancelJobAddressDashboardCommand>(address);
            // A declined cancel changes nothing visible, so a fixed delay is used before checking
            // that the history still holds only its one earlier entry.
            await Task.Delay(300);
            Assert.Single(await history.LoadHistoryAsync(400, default));
            confirm = true;
            // The same command is executed again, this time with confirmation.
            cancel.Command.Execute(null);
            await phone.Until(() => address.IsCancelled);
            var comments = await history.LoadHistoryAsync(400, default);
            Assert.Contains(comments, c => c.Message == "Door blocked");
            // Only the cancel's comment carries parameters, and its single parameter is the chosen
            // bundle B1.
            Assert.Equal("B1", ((ToolBundle)comments.Single(c => c.Parameters?.Any() == true).Parameters.Single().Value).Id);

            phone.Tap<RestoreJobAddressDashboardCommand>(address);
            // Restoring makes the address new again and brings back the cancel command.
            await phone.Until(() => address.IsNew && address.DashboardCommands.OfType<CancelJobAddressDashboardCommand>().Any());
        });

        /// <summary>
        /// A non-image file is refused. A real photo is then saved with a comment: the thumbnail
        /// travels with the comment, and the full photo is uploaded later from the phone's
        /// database.
        /// </summary>
        [Fact]
        public void CommentWithAPhotoUploadsTheThumbnailThenTheFullPhotoInTheBackground() => Run(async phone =>
        {
            var app = phone.App;
            var address = await phone.OpenAddress(300, 400);
            phone.Tap<AddressHistoryDashboardCommand>(address);
            var history = await phone.Shown<JobAddressHistoryViewModel>();
            // The address starts with one comment in its history.
            await phone.Until(() => history.Comments?.Count() == 1);

            history.AddCommentCommand.Execute(null);
            var comment = app.Views.Get<AddCommentViewModel>().HelperViewModel;
            comment.Comment = "Hinge squeaks";
            // A file that is no image gives its message and leaves no entry behind.
            var camera = CrossMedia.PhotoSource;
            var notAnImage = Path.GetTempFileName();
            File.WriteAllText(notAnImage, "not an image");
            CrossMedia.PhotoSource = () => Task.FromResult(notAnImage);
            comment.MakePictureCommand.Execute(null);
            // The wait needs both the error text and an empty image list, so no half-added image
            // remains.
            await phone.Until(() => phone.Saw(InstallApp.CoreNew.Strings.Errors.UnsuccessfullOperation_Content) && !comment.Images.Any());
            CrossMedia.PhotoSource = camera;
            File.Delete(notAnImage);
            comment.MakePictureCommand.Execute(null);
            // The real PNG's content is loaded asynchronously after the picture command.
            await phone.Until(() => comment.Images.SingleOrDefault()?.Content != null);
            comment.SaveCommand.Execute(null);

            // The thumbnail goes with the comment; the full photo waits in the phone's database for the upload.
            Comment withImage = null;
            // The loop polls up to 300 times at 50 ms, about 15 s, until the saved comment's image
            // has content. If that never happens, withImage can be null and the next line throws.
            for (var i = 0; i < 300 && withImage?.Images.Single().Content == null; i++, await Task.Delay(50))
                withImage = (await app.Kernel.Get<ICommentsAndQuestionsService>().LoadHistoryAsync(400, default)).SingleOrDefault(c => c.Images != null);
            using (var browser = new HttpClient())
            {
                var token = app.Kernel.Get<ISessionManager>().SessionToken;
                // The full photo fetched back is byte for byte the camera's PNG, so the background
                // upload has finished.
                Assert.Equal(Phone.Png, await browser.GetByteArrayAsync($"{app.Url}/api/conversation/image/{withImage.Images.Single().Content}?token={token}"));
                // The thumbnail is the photo scaled to 200 on its longer side, as a JPEG.
                var thumbnail = await browser.GetByteArrayAsync($"{app.Url}/api/conversation/image/{withImage.Images.Single().Thumbnail}?token={token}");
                Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, thumbnail.Take(3));
                var size = SKBitmap.DecodeBounds(thumbnail);
                // The 400x300 photo scaled by 200/400 = 0.5 gives 200x150.
                Assert.Equal((200, 150), (size.Width, size.Height));
                Assert.True(thumbnail.Length < Phone.Png.Length);
            }
            // With the full photo uploaded, nothing is left waiting to sync.
            Assert.False(app.Kernel.Get<ISynchronizationService>().HasDataToSync);
            history.RefreshCommand.Execute(null);
            // After the refresh, the history must show three comments, among them the new text and
            // one with images.
            await phone.Until(() => history.Comments?.Count() == 3 && history.Comments.Any(c => c.Message == "Hinge squeaks") && history.Comments.Any(c => c.HasImages));
        });

        /// <summary>
        /// Tool bundles are added through a comment, and a performed action is reported through the
        /// service. Both are then edited, and the stored comments are checked.
        /// </summary>
        [Fact]
        public void ReportUsedToolsThenEditThemAndEditPerformedActions() => Run(async phone =>
        {
            var app = phone.App;
            // Every input dialog answers "extra drill". This becomes B9's comment and the message
            // of the performed-action entry, as the final asserts show.
            phone.Answer = (name, args) => name == "ShowInputDialogAsync" ? Task.FromResult("extra drill") : null;
            var address = await phone.OpenAddress(300, 400);
            await phone.Until(() => app.Kernel.Get<IToolBundlesService>().HasToolBundlesFor(UnitType.MOTORLOCK_V2_BLE));
            phone.Tap<AddressHistoryDashboardCommand>(address);
            var history = app.Views.Get<JobAddressHistoryViewModel>();
            history.AddCommentCommand.Execute(null);
            var addComment = app.Views.Get<AddCommentViewModel>();
            Assert.True(addComment.HasToolbundles);
            addComment.AddToolbundlesCommand.Execute(null);
            var tools = app.Views.Get<AdditionalToolsHistoryViewModel>();
            var raised = new List<string>();
            // The recorded property names show that checking a bundle raises ToolBundles on the
            // screen itself.
            tools.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            tools.ToolBundles.SelectMany(g => g).Single(b => b.Bundle.Id == "B1").IsChecked = true;
            Assert.Contains("ToolBundles", raised);
            tools.NextStepCommand.Execute(null);
            await phone.Until(() => !app.Views.Shown.Contains(addComment) && !app.Views.Shown.Contains(tools));

            // The action is reported directly through the service rather than the UI; OnShownAsync
            // below reloads the history as a return to the screen would.
            await app.Kernel.Get<IPerformedActionsService>().ReportActionsTakenAsync(400,
                new[] { new PerformedActionWrapper { PerformedAction = PerformedAction.DOOR_ADJUSTMENT } }, default);
            history.OnShownAsync();
            // The tool-bundle comment and the action comment are the two editable entries.
            await phone.Until(() => history.Comments?.Count(c => c.IsEditable) == 2);

            history.EditCommentCommand.Execute(history.Comments.Single(c => c.CommentType == AnyObject.AnyObjectType.ToolBundle));
            var editTools = app.Views.Get<EditUsedToolBundlesCommentViewModel>();
            var bundles = editTools.HelperViewModel.ToolBundles.SelectMany(g => g).ToList();
            Assert.True(bundles.Single(b => b.Bundle.Id == "B1").IsChecked);
            raised.Clear();
            editTools.HelperViewModel.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            // B9 is added to the already checked B1.
            bundles.Single(b => b.Bundle.Id == "B9").IsChecked = true;
            Assert.Contains("ToolBundles", raised);
            editTools.SaveCommand.Execute(null);
            await phone.Until(() => !app.Views.Shown.Contains(editTools));

            history.EditCommentCommand.Execute(history.Comments.Single(c => c.CommentType == AnyObject.AnyObjectType.PerformedAction));
            var editActions = app.Views.Get<EditPerformedActionViewModel>();
            Assert.True(editActions.HelperViewModel.Actions.Single(a => a.PerformedAction == PerformedAction.DOOR_ADJUSTMENT).WasPerformed);
            raised.Clear();
            editActions.HelperViewModel.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            editActions.HelperViewModel.Actions.Single(a => a.PerformedAction == PerformedAction.OTHER).WasPerformed = true;
            Assert.Contains("Actions", raised);
            editActions.SaveCommand.Execute(null);

            await phone.Until(() => !app.Views.Shown.Contains(editActions));
            var comments = await app.Kernel.Get<ICommentsAndQuestionsService>().LoadHistoryAsync(400, default);
            // The bundle comment lists B1, then B9.
            Assert.Equal(new[] { "B1", "B9" }, comments.Single(c => c.Parameters?.FirstOrDefault()?.Value is ToolBundle).Parameters.Select(p => ((ToolBundle)p.Value).Id));
            Assert.Equal("extra drill", comments.SelectMany(c => c.Parameters ?? new AnyObject[0]).Select(p => p.Value).OfType<ToolBundle>().Single(b => b.Id == "B9").Comment);
            var actions = comments.Single(c => c.Parameters?.FirstOrDefault()?.Value is PerformedAction);
            // The action comment lists door adjustment, then other.
            Assert.Equal(new[] { PerformedAction.DOOR_ADJUSTMENT, PerformedAction.OTHER }, actions.Parameters.Select(p => (PerformedAction)p.Value));
            Assert.Equal("extra drill", actions.Message);
        });

        /// <summary>
        /// The linked address 200 is opened and locked through unit 100. Links to 202 and 204 are
        /// then added, from the first suggestions and from a search, and 202's link is deleted
        /// again.
        /// </summary>
        [Fact]
        public void OpenAndLockALinkedAddressThenManageTheLinks() => Run(async phone =>
        {
            var app = phone.App;
            var address = await phone.OpenAddress(300, 401);
            var unit = phone.Unit(100);
            phone.Tap<LinkedAddresssesDashboardCommand>(address);
            var linked = app.Views.Get<LinkedAddresssesViewModel>().LinkedAddresses.Single();
            Assert.Equal(200, linked.LinkedAddress.Id);
            // CanLock turns true asynchronously, and the open command is used only after it has.
            await phone.Until(() => linked.CanLock);
            linked.OpenCommand.Execute(null);
            await phone.Until(() => unit.IsOpen && !linked.IsOpening);
            linked.LockCommand.Execute(null);
            await phone.Until(() => unit.IsLocked && !linked.IsLocking);

            phone.Tap<ManageLinkedAddressesDashboardCommand>(address);
            var manage = await phone.Shown<ManageLinkedAddressesViewModel>();
            await phone.Until(() => manage.AddressDetails?.SelectMany(g => g).Select(a => a.Address.Id).SequenceEqual(new[] { 200 }) == true);

            manage.CreateNewLinkCommand.Execute(null);
            var add = app.Views.Get<AddLinkedAddressViewModel>();
            await phone.Until(() => add.Candidates.Count == 3);
            add.Candidates.Single(c => c.Address.Id == 202).IsSelected = true;
            add.MoreAddressesCommand.Execute(null);
            var more = app.Views.Get<MoreAddressSuggestionsViewModel>();
            // Done with nothing picked leaves the suggestions screen shown, as the next assert
            // checks.
            more.DoneCommand.Execute(null);
            Assert.Contains(more, app.Views.Shown);
            more.Query = "skov";
            await phone.Until(() => more.Autocompletes.Count() == 1);
            more.SelectedOption = more.Autocompletes.Single();
            // Picking the autocomplete option loads two candidates asynchronously.
            await phone.Until(() => more.Candidates?.Count() == 2);
            more.Candidates.Single(c => c.Address.Id == 204).IsSelected = true;
            more.DoneCommand.Execute(null);
            // The add screen counts both picks, 202 from its own list and 204 from the search.
            Assert.Equal(2, add.SelectedAddressesCount);
            add.DoneCommand.Execute(null);
            // The job address then holds three links: 200, 202 and 204.
            await phone.Until(() => address.JobAddress.LinkedAddresses.Length == 3 && !app.Views.Shown.Contains(add));

            manage.OnShownAsync();
            await phone.Until(() => manage.AddressDetails?.SelectMany(g => g).Count() == 3);
            // Edit mode has to be on before an address can be marked for deletion.
            manage.EditLinkCommand.Execute(null);
            manage.AddressDetails.SelectMany(g => g).Single(a => a.Address.Id == 202).CheckedToBeDeleted = true;
            manage.DeleteCommand.Execute(null);
            // The remaining ids are ordered first, because the order of the groups is not fixed.
            await phone.Until(() => manage.AddressDetails?.SelectMany(g => g).Select(a => a.Address.Id).OrderBy(id => id).SequenceEqual(new[] { 200, 204 }) == true);
        });
    }
}
