using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Threading;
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
        [Fact]
        public void PasswordLoginOffersTheDfuModuleThenUpdateAndLogout() => UiThread.Run(async () =>
        {
            using (var app = new AppFixture())
            {
                PackageManager.Uninstall(ExternalDFUService.PACKAGE_NAME);
                // The phone has no other apps: the intents started for them are shown on its console.
                var console = Console.Out;
                var screen = new StringWriter();
                Console.SetOut(TextWriter.Synchronized(screen));
                var said = new List<string>();
                app.Dialogs = (name, args) =>
                {
                    said.Add(name + ": " + args.FirstOrDefault());
                    return name == "ShowYesNoQuestionAsync" ? Task.FromResult(true) : null;
                };

                var login = (LoginViewModel)app.Views.Top;
                await LogIn(app, "tech1", "wrong");
                await Until(() => said.Contains("ShowOkMessage: Wrong user name or password") && !login.IsBusy);
                var dashboard = await LogIn(app);
                await Until(() => screen.ToString().Contains("start activity: android.intent.action.VIEW market://details?id=" + ExternalDFUService.PACKAGE_NAME));

                Tap<UpdateAppDashboardCommand>(dashboard);
                Console.SetOut(console);
                Assert.Contains("start activity: android.intent.action.VIEW http://127.0.0.1/update", screen.ToString());
                Tap<LogoutDashboardCommand>(dashboard);
                await Until(() => app.Views.Top is LoginViewModel);
                Assert.False(app.Kernel.Get<ISessionManager>().IsSessionAlive);
                Assert.Equal("tech1", ((LoginViewModel)app.Views.Top).LoginName);
            }
        });

        [Fact]
        public void StartWithALiveSessionLeftOnThePhoneReloginsToTheDashboard() => UiThread.Run(async () =>
        {
            using (var app = new AppFixture())
            {
                // An earlier run of the app logged in and kept its session and its last contact with the server.
                string token;
                using (var web = new HttpClient())
                {
                    var answer = await web.PostAsync(app.Url + "/api/login", new StringContent(
                        "{\"userName\":\"tech1\",\"password\":\"tech1pass\",\"customer\":{\"id\":1}}", System.Text.Encoding.UTF8, "application/json"));
                    token = (string)Newtonsoft.Json.Linq.JObject.Parse(await answer.Content.ReadAsStringAsync())["token"];
                }
                var session = app.Kernel.Get<ISessionManager>();
                session.SaveSessionToken(token, 60);
                app.Kernel.Get<ITalvatroServerDateTimeHelper>().ServerTimeUtcMillisecondsUnix = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                Mvx.Resolve<IMvxAppStart>().Start();
                await Until(() => app.Views.Top is DashboardViewModel);
                Assert.NotEqual(token, session.SessionToken);
                Assert.True(session.IsSessionAlive);
            }
        });

        [Fact]
        public void ExternalSignInThroughTheProviderRemembersTheCustomer() => UiThread.Run(async () =>
        {
            using (var app = new AppFixture())
            {
                var login = (LoginViewModel)app.Views.Top;
                login.PrivacyPolicy = true;
                login.ExternalLoginCommand.Execute(null);
                var choose = app.Views.Get<ChooseAuthMethodViewModel>();
                choose.CustomerId = "c-1";
                choose.GetAuthMethodsCommand.Execute(null);
                await Until(() => choose.AuthMethods?.Count == 2);
                choose.SelectAuthMethodCommand.Execute(choose.AuthMethods.Single(p => p.Local != true));

                // The web view: the provider's page redirects to the app's address with the token.
                var web = app.Views.Get<ExternalAuthViewModel>();
                var url = app.Url + "/oauth?response_type=token&client_id=installapp&redirect_uri=" + Uri.EscapeDataString(web.Host + "/external_auth")
                          + "&provider=" + web.AuthProvider.Name;
                using (var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
                {
                    var redirect = (await browser.GetAsync(url)).Headers.Location.ToString();
                    web.WebViewResult(redirect.Split("access_token=")[1], null, null, null);
                }
                await Until(() => app.Views.Top is DashboardViewModel);
                Assert.Equal("Bo", app.Kernel.Get<global::GalsaNix.Services.Context.IAppContext>().User.FirstName);
                Assert.DoesNotContain(choose, app.Views.Shown);

                Tap<LogoutDashboardCommand>((DashboardViewModel)app.Views.Top);
                await Until(() => app.Views.Top is LoginViewModel);
                Assert.Equal("1", ((LoginViewModel)app.Views.Top).CustomerId);
            }
        });

        [Fact]
        public void JobListSearchNewJobPageJobAddressesAndTheAddressDashboard() => UiThread.Run(async () =>
        {
            using (var app = new AppFixture())
            {
                Tap<ShowJobsDashboardCommand>(await LogIn(app));
                var list = app.Views.Get<JobListViewModel>();
                list.OnShownAsync();
                await Until(() => list.Jobs?.Count() == 2);
                Assert.Equal(new[] { 301, 300 }, list.Jobs.Select(j => j.Id));
                list.SearchText = "HAVNE";
                Assert.Equal(300, list.Jobs.Single().Id);
                list.SearchText = "nowhere";
                Assert.Empty(list.Jobs);
                Assert.Equal(InstallApp.CoreNew.Strings.JobList.NoFilteredJobs, list.Text);

                Assert.True(list.CanAddJob);
                list.AddJobCommand.Execute(null);
                Assert.EndsWith("/locksmith/index.html?token=" + app.Kernel.Get<ISessionManager>().SessionToken, app.Views.Get<NewJobViewModel>().Url);

                list.SearchText = "";
                list.OpenJobCommand.Execute(list.Jobs.Single(j => j.Id == 300));
                var job = app.Views.Get<JobViewModel>();
                job.OnShownAsync();
                await Until(() => job.FilteredAddresses?.Count() == 3);
                Assert.Equal(2, job.NewAddresses.Single().Count());
                Assert.Single(job.CompletedAddresses.Single());
                job.SearchText = "1b";
                Assert.Equal(401, job.FilteredAddresses.Single().JobAddress.Id);
                job.SearchText = "nowhere";
                Assert.Equal(InstallApp.CoreNew.Strings.Job.NoFilterResults, job.Text);

                job.SearchText = "";
                job.OpenAddressCommand.Execute(job.FilteredAddresses.Single(a => a.JobAddress.Id == 400));
                var address = app.Views.Get<JobAddressViewModel>();
                await Until(() => address.DashboardCommands.OfType<CancelJobAddressDashboardCommand>().Any());
                Assert.True(address.HasWizard);
                foreach (var type in new[] { typeof(AddressHistoryDashboardCommand), typeof(LinkedAddresssesDashboardCommand), typeof(ManageLinkedAddressesDashboardCommand) })
                    Assert.Contains(address.DashboardCommands, c => c.GetType() == type);
            }
        });

        [Fact]
        public void CancelAnAddressWithUsedToolsAndReasonThenRestoreIt() => UiThread.Run(async () =>
        {
            using (var app = new AppFixture())
            {
                var confirm = false;
                app.Dialogs = (name, args) =>
                {
                    switch (name)
                    {
                        case "ShowToolBundleSelectionAsync": return Task.FromResult(((IEnumerable<InstallApp.CoreNew.ViewModels.Wizard.BaseWizards.ToolBundleGroupViewModel>)args[1]).First().Take(1));
                        case "ShowInputDialogAsync": return Task.FromResult("Door blocked");
                        case "ShowYesNoQuestionAsync": return Task.FromResult(confirm);
                        default: return null;
                    }
                };
                var address = await OpenAddress(app, 300, 400);
                await Until(() => app.Kernel.Get<IToolBundlesService>().HasToolBundlesFor(UnitType.MOTORLOCK_V2_BLE));
                var history = app.Kernel.Get<ICommentsAndQuestionsService>();

                var cancel = Tap<CancelJobAddressDashboardCommand>(address);
                await Task.Delay(300);
                Assert.Single(await history.LoadHistoryAsync(400, default));
                confirm = true;
                cancel.Command.Execute(null);
                await Until(() => address.IsCancelled);
                var comments = await history.LoadHistoryAsync(400, default);
                Assert.Contains(comments, c => c.Message == "Door blocked");
                Assert.Equal("B1", ((ToolBundle)comments.Single(c => c.Parameters?.Any() == true).Parameters.Single().Value).Id);

                Tap<RestoreJobAddressDashboardCommand>(address);
                await Until(() => address.IsNew && address.DashboardCommands.OfType<CancelJobAddressDashboardCommand>().Any());
            }
        });

        [Fact]
        public void CommentWithAPhotoUploadsTheThumbnailThenTheFullPhotoInTheBackground() => UiThread.Run(async () =>
        {
            using (var app = new AppFixture())
            {
                // The photo the person takes: a 2x2 PNG.
                var photo = Path.Combine(Path.GetTempPath(), "installapp-photo-" + Guid.NewGuid().ToString("N") + ".png");
                var bytes = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEElEQVR4nGM4IScHRAwQCgAfJgQRoo8irwAAAABJRU5ErkJggg==");
                File.WriteAllBytes(photo, bytes);
                CrossMedia.PhotoSource = () => Task.FromResult(photo);
                var address = await OpenAddress(app, 300, 400);
                Tap<AddressHistoryDashboardCommand>(address);
                var history = app.Views.Get<JobAddressHistoryViewModel>();
                history.OnShownAsync();
                await Until(() => history.Comments?.Count() == 1);

                history.AddCommentCommand.Execute(null);
                var comment = app.Views.Get<AddCommentViewModel>().HelperViewModel;
                comment.Comment = "Hinge squeaks";
                comment.MakePictureCommand.Execute(null);
                await Until(() => comment.Images.SingleOrDefault()?.Content != null);
                comment.SaveCommand.Execute(null);

                // The thumbnail goes with the comment; the full photo waits in the phone's database for the upload.
                Comment withImage = null;
                for (var i = 0; i < 300 && withImage?.Images.Single().Content == null; i++, await Task.Delay(50))
                    withImage = (await app.Kernel.Get<ICommentsAndQuestionsService>().LoadHistoryAsync(400, default)).SingleOrDefault(c => c.Images != null);
                using (var browser = new HttpClient())
                {
                    var token = app.Kernel.Get<ISessionManager>().SessionToken;
                    Assert.Equal(bytes, await browser.GetByteArrayAsync($"{app.Url}/api/conversation/image/{withImage.Images.Single().Content}?token={token}"));
                    Assert.Equal(bytes, await browser.GetByteArrayAsync($"{app.Url}/api/conversation/image/{withImage.Images.Single().Thumbnail}?token={token}"));
                }
                Assert.False(app.Kernel.Get<ISynchronizationService>().HasDataToSync);
                history.RefreshCommand.Execute(null);
                await Until(() => history.Comments?.Count() == 3 && history.Comments.Any(c => c.Message == "Hinge squeaks") && history.Comments.Any(c => c.HasImages));
            }
        });

        [Fact]
        public void ReportUsedToolsThenEditThemAndEditPerformedActions() => UiThread.Run(async () =>
        {
            using (var app = new AppFixture())
            {
                app.Dialogs = (name, args) => name == "ShowInputDialogAsync" ? Task.FromResult("extra drill") : null;
                var address = await OpenAddress(app, 300, 400);
                await Until(() => app.Kernel.Get<IToolBundlesService>().HasToolBundlesFor(UnitType.MOTORLOCK_V2_BLE));
                Tap<AddressHistoryDashboardCommand>(address);
                var history = app.Views.Get<JobAddressHistoryViewModel>();
                history.AddCommentCommand.Execute(null);
                var addComment = app.Views.Get<AddCommentViewModel>();
                Assert.True(addComment.HasToolbundles);
                addComment.AddToolbundlesCommand.Execute(null);
                var tools = app.Views.Get<AdditionalToolsHistoryViewModel>();
                var raised = new List<string>();
                tools.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
                tools.ToolBundles.SelectMany(g => g).Single(b => b.Bundle.Id == "B1").IsChecked = true;
                Assert.Contains("ToolBundles", raised);
                tools.NextStepCommand.Execute(null);
                await Until(() => !app.Views.Shown.Contains(addComment) && !app.Views.Shown.Contains(tools));

                await app.Kernel.Get<IPerformedActionsService>().ReportActionsTakenAsync(400,
                    new[] { new PerformedActionWrapper { PerformedAction = PerformedAction.DOOR_ADJUSTMENT } }, default);
                history.OnShownAsync();
                await Until(() => history.Comments?.Count(c => c.IsEditable) == 2);

                history.EditCommentCommand.Execute(history.Comments.Single(c => c.CommentType == AnyObject.AnyObjectType.ToolBundle));
                var editTools = app.Views.Get<EditUsedToolBundlesCommentViewModel>();
                var bundles = editTools.HelperViewModel.ToolBundles.SelectMany(g => g).ToList();
                Assert.True(bundles.Single(b => b.Bundle.Id == "B1").IsChecked);
                raised.Clear();
                editTools.HelperViewModel.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
                bundles.Single(b => b.Bundle.Id == "B9").IsChecked = true;
                Assert.Contains("ToolBundles", raised);
                editTools.SaveCommand.Execute(null);
                await Until(() => !app.Views.Shown.Contains(editTools));

                history.EditCommentCommand.Execute(history.Comments.Single(c => c.CommentType == AnyObject.AnyObjectType.PerformedAction));
                var editActions = app.Views.Get<EditPerformedActionViewModel>();
                Assert.True(editActions.HelperViewModel.Actions.Single(a => a.PerformedAction == PerformedAction.DOOR_ADJUSTMENT).WasPerformed);
                raised.Clear();
                editActions.HelperViewModel.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
                editActions.HelperViewModel.Actions.Single(a => a.PerformedAction == PerformedAction.OTHER).WasPerformed = true;
                Assert.Contains("Actions", raised);
                editActions.SaveCommand.Execute(null);

                await Until(() => !app.Views.Shown.Contains(editActions));
                var comments = await app.Kernel.Get<ICommentsAndQuestionsService>().LoadHistoryAsync(400, default);
                Assert.Equal(new[] { "B1", "B9" }, comments.Single(c => c.Parameters?.FirstOrDefault()?.Value is ToolBundle).Parameters.Select(p => ((ToolBundle)p.Value).Id));
                Assert.Equal("extra drill", comments.SelectMany(c => c.Parameters ?? new AnyObject[0]).Select(p => p.Value).OfType<ToolBundle>().Single(b => b.Id == "B9").Comment);
                var actions = comments.Single(c => c.Parameters?.FirstOrDefault()?.Value is PerformedAction);
                Assert.Equal(new[] { PerformedAction.DOOR_ADJUSTMENT, PerformedAction.OTHER }, actions.Parameters.Select(p => (PerformedAction)p.Value));
                Assert.Equal("extra drill", actions.Message);
            }
        });

        [Fact]
        public void OpenAndLockALinkedAddressThenManageTheLinks() => UiThread.Run(async () =>
        {
            using (var app = new AppFixture())
            {
                var address = await OpenAddress(app, 300, 401);
                var unit = app.Units.Select(u => u.Unit).Single(u => u.Id == 100);
                Tap<LinkedAddresssesDashboardCommand>(address);
                var linked = app.Views.Get<LinkedAddresssesViewModel>().LinkedAddresses.Single();
                Assert.Equal(200, linked.LinkedAddress.Id);
                await Until(() => linked.CanLock);
                linked.OpenCommand.Execute(null);
                await Until(() => unit.IsOpen && !linked.IsOpening);
                linked.LockCommand.Execute(null);
                await Until(() => unit.IsLocked && !linked.IsLocking);

                Tap<ManageLinkedAddressesDashboardCommand>(address);
                var manage = app.Views.Get<ManageLinkedAddressesViewModel>();
                manage.OnShownAsync();
                await Until(() => manage.AddressDetails?.SelectMany(g => g).Select(a => a.Address.Id).SequenceEqual(new[] { 200 }) == true);

                manage.CreateNewLinkCommand.Execute(null);
                var add = app.Views.Get<AddLinkedAddressViewModel>();
                await Until(() => add.Candidates.Count == 3);
                add.Candidates.Single(c => c.Address.Id == 202).IsSelected = true;
                add.MoreAddressesCommand.Execute(null);
                var more = app.Views.Get<MoreAddressSuggestionsViewModel>();
                more.DoneCommand.Execute(null);
                Assert.Contains(more, app.Views.Shown);
                more.Query = "skov";
                await Until(() => more.Autocompletes.Count() == 1);
                more.SelectedOption = more.Autocompletes.Single();
                await Until(() => more.Candidates?.Count() == 2);
                more.Candidates.Single(c => c.Address.Id == 204).IsSelected = true;
                more.DoneCommand.Execute(null);
                Assert.Equal(2, add.SelectedAddressesCount);
                add.DoneCommand.Execute(null);
                await Until(() => address.JobAddress.LinkedAddresses.Length == 3 && !app.Views.Shown.Contains(add));

                manage.OnShownAsync();
                await Until(() => manage.AddressDetails?.SelectMany(g => g).Count() == 3);
                manage.EditLinkCommand.Execute(null);
                manage.AddressDetails.SelectMany(g => g).Single(a => a.Address.Id == 202).CheckedToBeDeleted = true;
                manage.DeleteCommand.Execute(null);
                await Until(() => manage.AddressDetails?.SelectMany(g => g).Select(a => a.Address.Id).OrderBy(id => id).SequenceEqual(new[] { 200, 204 }) == true);
            }
        });

        /// <summary>From the dashboard to the job's address screen.</summary>
        internal static async Task<JobAddressViewModel> OpenAddress(AppFixture app, int jobId, int jobAddressId)
        {
            Tap<ShowJobsDashboardCommand>(await LogIn(app));
            var list = app.Views.Get<JobListViewModel>();
            list.OnShownAsync();
            await Until(() => list.Jobs?.Any() == true);
            list.OpenJobCommand.Execute(list.Jobs.Single(j => j.Id == jobId));
            var job = app.Views.Get<JobViewModel>();
            job.OnShownAsync();
            await Until(() => job.FilteredAddresses?.Any() == true);
            job.OpenAddressCommand.Execute(job.FilteredAddresses.Single(a => a.JobAddress.Id == jobAddressId));
            var address = app.Views.Get<JobAddressViewModel>();
            address.OnShownAsync();
            await Until(() => address.DashboardCommands.OfType<AddressHistoryDashboardCommand>().Any());
            return address;
        }

        /// <summary>Fills in the login screen and taps login; with the right password the dashboard follows.</summary>
        internal static async Task<DashboardViewModel> LogIn(AppFixture app, string name = "tech1", string password = null)
        {
            var login = (LoginViewModel)app.Views.Top;
            login.PrivacyPolicy = true;
            login.LoginName = name;
            login.CustomerId = "1";
            login.Password = password ?? name + "pass";
            login.LoginCommand.Execute(null);
            if (password != null)
                return null;
            await Until(() => app.Views.Top is DashboardViewModel);
            var dashboard = (DashboardViewModel)app.Views.Top;
            dashboard.OnShownAsync();
            return dashboard;
        }

        internal static T Tap<T>(BaseDashboardViewModel dashboard) where T : DashboardCommand
        {
            var command = dashboard.DashboardCommands.OfType<T>().Single();
            command.Command.Execute(null);
            return command;
        }

        internal static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 300 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        /// <summary>
        /// The phone's UI thread: one thread running posted work in order. The app is built and driven on it, so its
        /// continuations come back to it as on the phone; a crash of the app fails the test.
        /// </summary>
        class UiThread : SynchronizationContext
        {
            readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
            Thread thread;

            // Work posted once the person is done still runs, off the UI thread.
            public override void Post(SendOrPostCallback d, object state)
            {
                if (!TryPost(() => d(state)))
                    ThreadPool.QueueUserWorkItem(_ => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                using (var done = new ManualResetEventSlim())
                {
                    if (Thread.CurrentThread == thread || !TryPost(() => { try { d(state); } finally { done.Set(); } }))
                        d(state);
                    else
                        done.Wait();
                }
            }

            bool TryPost(Action action)
            {
                try { queue.Add(action); return true; } catch (InvalidOperationException) { return false; }
            }

            public static void Run(Func<Task> steps)
            {
                var ui = new UiThread();
                Exception failure = null;
                ui.thread = new Thread(() =>
                {
                    SetSynchronizationContext(ui);
                    ui.Post(async _ =>
                    {
                        try { await steps(); }
                        catch (Exception e) { failure = failure ?? e; }
                        finally { ui.queue.CompleteAdding(); }
                    }, null);
                    foreach (var action in ui.queue.GetConsumingEnumerable())
                        try { action(); } catch (Exception e) { failure = failure ?? e; }
                }) { IsBackground = true };
                ui.thread.Start();
                Assert.True(ui.thread.Join(TimeSpan.FromMinutes(2)), "the job did not finish");
                // The phone is put away: its stopped screens end their Bluetooth inquiry (the radio is shared).
                for (var i = 0; i < 100 && global::Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsDiscovering; i++)
                    Thread.Sleep(50);
                if (failure != null)
                    ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }
    }
}
