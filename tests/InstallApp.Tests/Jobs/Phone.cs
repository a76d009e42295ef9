using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using GalsaNix.Services;
using GalsaNix.Services.DoorProperties;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels;
using InstallApp.CoreNew.ViewModels.AdjustTx;
using InstallApp.CoreNew.ViewModels.Dashboard;
using InstallApp.CoreNew.ViewModels.DahboardCommands;
using InstallApp.CoreNew.ViewModels.JobAddresses;
using InstallApp.CoreNew.ViewModels.Jobs;
using InstallApp.CoreNew.ViewModels.Login;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using Ninject;
using Plugin.Media;
using SkiaSharp;
using TalvatroUnits;
using Xunit;
using ZXing.Mobile;

namespace InstallApp.Tests.Jobs
{
    /// <summary>
    /// The app as a person uses it on the phone: one UI thread with its message loop runs the app (built by
    /// AppFixture) and the person's steps, so the app's continuations come back to it as on the phone; shown
    /// screens get OnShownAsync as their views do; dialogs are answered by Answer (by method name) and their
    /// texts kept in Said.
    /// </summary>
    public class Phone : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        Thread thread;
        Exception crash;
        int waitMs;

        public AppFixture App;
        public readonly List<string> Said = new List<string>();
        public Func<string, object[], object> Answer = (name, args) => null;
        public readonly Queue<string> QrCodes = new Queue<string>();
        public readonly DfuModuleApp DfuModule = new DfuModuleApp();

        // Work posted once the person is done still runs, off the UI thread.
        public override void Post(SendOrPostCallback d, object state)
        {
            if (!TryPost(d, state))
                ThreadPool.QueueUserWorkItem(_ => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            using (var done = new ManualResetEventSlim())
            {
                if (Thread.CurrentThread == thread || !TryPost(_ => { try { d(state); } finally { done.Set(); } }, null))
                    d(state);
                else
                    done.Wait();
            }
        }

        bool TryPost(SendOrPostCallback d, object state)
        {
            try { queue.Add((d, state)); return true; } catch (InvalidOperationException) { return false; }
        }

        /// <summary>
        /// Starts the app on the UI thread, runs the person's steps there (each wait gives up after waitMs), puts the
        /// app away and fails on a crash.
        /// </summary>
        public static void Run(Func<Phone, Task> steps, int waitMs = 45000)
        {
            var phone = new Phone { waitMs = waitMs };
            phone.thread = new Thread(() =>
            {
                SetSynchronizationContext(phone);
                phone.Post(async _ =>
                {
                    try
                    {
                        using (phone.App = new AppFixture())
                        {
                            phone.App.Kernel.Rebind<IExternalDFUService>().ToConstant(phone.DfuModule);
                            MobileBarcodeScanner.CodeSource = () => Task.FromResult(phone.QrCodes.Count > 0 ? phone.QrCodes.Dequeue() : null);
                            CrossMedia.PhotoSource = () => Task.FromResult(Photo);
                            phone.App.Dialogs = phone.Dialog;
                            await steps(phone);
                        }
                    }
                    catch (Exception e) { phone.crash = phone.crash ?? e; }
                    finally { phone.queue.CompleteAdding(); }
                }, null);
                foreach (var (d, state) in phone.queue.GetConsumingEnumerable())
                {
                    try { d(state); }
                    catch (Exception e) { phone.crash = phone.crash ?? e; }
                }
            }) { IsBackground = true };
            phone.thread.Start();
            var finished = phone.thread.Join(TimeSpan.FromMinutes(2));
            if (!finished)
                phone.App?.Dispose();
            // The phone is put away: its stopped screens end their Bluetooth inquiry (the radio is shared).
            for (var i = 0; i < 100 && BluetoothAdapter.DefaultAdapter.IsDiscovering; i++)
                Thread.Sleep(50);
            if (phone.crash != null)
                throw new Exception("the app failed", phone.crash);
            if (!finished)
                throw new TimeoutException("the job did not finish: " + string.Join(" | ", phone.Said));
        }

        /// <summary>The DFU module is an app of its own: the check finds it installed; a start is noted.</summary>
        public class DfuModuleApp : IExternalDFUService
        {
            public string StartedFor;

            public event EventHandler<CheckResult> ModuleCheckResult;

            public void CheckModule() => ModuleCheckResult?.Invoke(this, CheckResult.OK);

            public void InstallModule()
            {
            }

            public void StartModuleAsync(string sessionToken, string bluetoothAddress, long? installJobAddressId = null, string apiUrl = null, bool force = false) =>
                StartedFor = bluetoothAddress;
        }

        /// <summary>The photo the camera gives: a 400x300 PNG of noise, as a photo's detail, in a file.</summary>
        public static readonly byte[] Png = MakePng(400, 300);

        static readonly string Photo = Path.Combine(Path.GetTempPath(), $"installapp-photo-{Environment.ProcessId}.png");

        static Phone() => File.WriteAllBytes(Photo, Png);

        static byte[] MakePng(int width, int height)
        {
            var random = new Random(1);
            using (var bitmap = new SKBitmap(width, height))
            {
                for (var x = 0; x < width; x++)
                    for (var y = 0; y < height; y++)
                        bitmap.SetPixel(x, y, new SKColor((byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256)));
                return bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
            }
        }

        public StandInUnit Unit(int id) => App.Units.Single(peer => peer.Unit.Id == id).Unit;

        /// <summary>Answers the TX dialog: waits for its reading, lets the person choose, saves, and ends when it closes.</summary>
        public Task Adjust(AdjustTxDialogViewModel dialog, Action<AdjustTxDialogViewModel> choose)
        {
            var closed = new TaskCompletionSource<bool>();
            dialog.CloseRequired += (s, e) => closed.TrySetResult(true);
            Post(async _ =>
            {
                await Until(() => !dialog.IsBusy && dialog.Item.HasDetectedTxStrength, "TX read");
                choose(dialog);
                dialog.SaveCommand.Execute(null);
            }, null);
            return closed.Task;
        }

        /// <summary>The wizard's last step: a photo from the camera and a comment, saved.</summary>
        public async Task CommentWithPhoto(string comment)
        {
            var step = await Shown<CommentAndPhotoWizardViewModel>();
            lock (Said) Said.Clear();
            step.MakePictureCommand.Execute(null);
            await Until(() => step.Images.Any() && step.Images.All(i => i.Thumbnail != null), "photo");
            step.Comment = comment;
            step.SaveCommand.Execute(null);
            await Until(() => !App.Views.Shown.Contains(step), "saved");
            Assert.DoesNotContain(Said, s => s.StartsWith("ShowOkMessage"));
        }

        object Dialog(string name, object[] args)
        {
            lock (Said) Said.Add(name + ": " + string.Join(", ", args.Where(a => a != null && !(a is Array)).Select(a => a.ToString())));
            var answer = Answer(name, args);
            if (answer != null) return answer;
            switch (name)
            {
                case "ShowYesNoQuestionAsync": return Task.FromResult(true);
                case "ShowInputDialogAsync": return Task.FromResult("");
                case "ShowSelectionAsync": return Task.FromResult(((object[])args[1]).First());
                case "ShowSpecialDoorInstructionsDialogAsync": return Task.FromResult<IEnumerable<UserDoorProperty>>(new List<UserDoorProperty>());
                default: return null;
            }
        }

        /// <summary>Waits on the UI thread until the condition holds.</summary>
        public async Task Until(Func<bool> condition, string what = "the condition")
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.ElapsedMilliseconds > waitMs)
                    throw new TimeoutException("waited for " + what + "; dialogs: " + string.Join(" | ", Said));
                await Task.Delay(25);
            }
        }

        /// <summary>Waits until T is the top screen and shows it, as its view does.</summary>
        public async Task<T> Shown<T>() where T : BaseViewModel
        {
            await Until(() => App.Views.Top is T, typeof(T).Name + " on top (top: " + App.Views.Top?.GetType().Name + ")");
            var screen = (T)App.Views.Top;
            screen.OnShownAsync();
            return screen;
        }

        public bool Saw(string text) { lock (Said) return Said.Any(s => s.Contains(text)); }

        /// <summary>Logs in with the password and reaches the dashboard.</summary>
        public async Task<DashboardViewModel> LogIn(string login = "tech1", string password = "tech1pass")
        {
            await TryLogIn(login, password);
            return await Shown<DashboardViewModel>();
        }

        /// <summary>Fills in the login screen and taps login.</summary>
        public async Task<LoginViewModel> TryLogIn(string login, string password)
        {
            var screen = await Shown<LoginViewModel>();
            screen.LoginName = login;
            screen.Password = password;
            screen.CustomerId = "1";
            screen.PrivacyPolicy = true;
            screen.LoginCommand.Execute(null);
            return screen;
        }

        /// <summary>From the dashboard through the job list and the job to the address's dashboard, its unit found.</summary>
        public async Task<JobAddressViewModel> OpenAddress(int jobId, int jobAddressId, bool unitInRange = true)
        {
            var jobs = App.Views.Get<JobListViewModel>();
            if (jobs == null)
            {
                Tap<ShowJobsDashboardCommand>(await LogIn());
                jobs = await Shown<JobListViewModel>();
            }
            await Until(() => jobs.Jobs?.Any() == true, "jobs");
            jobs.OpenJobCommand.Execute(jobs.Jobs.Single(j => j.Id == jobId));
            var job = await Shown<JobViewModel>();
            await Until(() => job.FilteredAddresses?.Any(a => a.JobAddress.Id == jobAddressId) == true, "addresses");
            job.OpenAddressCommand.Execute(job.FilteredAddresses.Single(a => a.JobAddress.Id == jobAddressId));
            var address = await Shown<JobAddressViewModel>();
            await Until(() => unitInRange ? address.UnitWasDiscovered : address.FailedToDiscoverUnit, "the unit scanned");
            return address;
        }

        public T Tap<T>(BaseDashboardViewModel dashboard) where T : DashboardCommand
        {
            var command = dashboard.DashboardCommands.OfType<T>().Single();
            command.Command.Execute(null);
            return command;
        }
    }
}
