// Stand-in for the Android host's UI side: one UI thread with its message queue (Looper, Handler), the activity
// stack the phone keeps, and what is on the screen for a console to show (dialogs, popups, toasts).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;

namespace Android.OS
{
    public sealed class Looper
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int busy;

        Looper()
        {
            Thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        public static Looper MainLooper { get; } = new Looper();

        public Thread Thread { get; }

        public bool IsCurrentThread => Thread.CurrentThread == Thread;

        internal void Post(Action action)
        {
            Interlocked.Increment(ref busy);
            queue.Add(action);
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception e) { Console.WriteLine($"E/AndroidRuntime: {e}"); }
                finally { Interlocked.Decrement(ref busy); }
            }
        }

        /// <summary>Runs the action on the UI thread and waits for it; from the UI thread it runs at once.</summary>
        public T Run<T>(Func<T> func)
        {
            if (IsCurrentThread)
                return func();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { result = func(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null)
                throw new AggregateException(error);
            return result;
        }

        public void Run(Action action) => Run<object>(() => { action(); return null; });

        /// <summary>Waits until the queue has been empty for a while (work posted by awaited tasks included), or the timeout.</summary>
        public bool WaitIdle(int timeoutMs = 5000, int quietMs = 100)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < end)
            {
                if (Volatile.Read(ref busy) != 0)
                    quietSince = DateTime.UtcNow;
                else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= quietMs)
                    return true;
                Thread.Sleep(10);
            }
            return false;
        }

        sealed class LooperContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => looper.Run(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        public Handler() : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            looper.Post(action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable runnable) => Post(runnable.Run);

        public bool PostDelayed(Action action, long delayMillis)
        {
            System.Threading.Tasks.Task.Delay((int)delayMillis).ContinueWith(_ => looper.Post(action));
            return true;
        }
    }

    public sealed class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }

    public static class StrictMode
    {
        public static VmPolicy CurrentVmPolicy { get; private set; }

        public static void SetVmPolicy(VmPolicy policy) => CurrentVmPolicy = policy;

        public sealed class VmPolicy
        {
            public sealed class Builder
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}

namespace Android.App
{
    /// <summary>
    /// The phone's side: starts activities on the UI thread, keeps their stack and what is on the screen
    /// (dialogs and popups that are showing, the toasts shown), for a console or a test to read and drive.
    /// </summary>
    public static class AndroidHost
    {
        static readonly List<Activity> activities = new List<Activity>();
        static readonly List<string> toasts = new List<string>();
        static readonly List<object> windows = new List<object>();

        public static Android.OS.Looper UiThread => Android.OS.Looper.MainLooper;

        /// <summary>The resumed activity at the top of the stack.</summary>
        public static Activity CurrentActivity { get { lock (activities) return activities.LastOrDefault(); } }

        public static IReadOnlyList<Activity> Activities { get { lock (activities) return activities.ToArray(); } }

        /// <summary>Toast texts in the order shown.</summary>
        public static IReadOnlyList<string> Toasts { get { lock (toasts) return toasts.ToArray(); } }

        /// <summary>Dialogs (AlertDialog) and popups (PopupWindow) showing now, the top one last.</summary>
        public static IReadOnlyList<object> Windows { get { lock (windows) return windows.ToArray(); } }

        /// <summary>Starts the MainLauncher activity of the app's assembly (the one whose [Activity] says MainLauncher = true).</summary>
        public static Activity StartMainLauncher(System.Reflection.Assembly app)
        {
            var type = app.GetTypes().First(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            return Start(null, new Intent(Application.Context, type), -1);
        }

        internal static Activity Start(Activity caller, Intent intent, int requestCode)
        {
            return UiThread.Run(() =>
            {
                var previous = CurrentActivity;
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Attach(intent, caller, requestCode);
                lock (activities)
                    activities.Add(activity);
                previous?.DoPause();
                activity.DoCreate();
                previous?.DoStop();
                if (previous != null && previous.NoHistory)
                    previous.Finish();
                return activity;
            });
        }

        internal static void Finished(Activity activity)
        {
            bool wasTop;
            lock (activities)
            {
                wasTop = activities.LastOrDefault() == activity;
                activities.Remove(activity);
            }
            if (wasTop)
                CurrentActivity?.DoRestart();
        }

        /// <summary>Hardware back: the top dialog or popup is cancelled if it may be, else the current activity hears it.</summary>
        public static void Back() => UiThread.Run(() =>
        {
            var top = Windows.LastOrDefault();
            if (top is Dialog dialog)
            {
                if (dialog.Cancelable)
                    dialog.Cancel();
            }
            else if (top is Android.Widget.PopupWindow popup)
            {
                if (popup.Focusable)
                    popup.Dismiss();
            }
            else
                CurrentActivity?.OnBackPressed();
        });

        internal static void AddToast(string text) { lock (toasts) toasts.Add(text); }

        internal static void Shown(object window) { lock (windows) windows.Add(window); }

        internal static void Hidden(object window) { lock (windows) windows.Remove(window); }
    }

    public static class Application
    {
        /// <summary>The application context: the host's own context, there is one app.</summary>
        public static Context Context { get; } = new AppContext();

        sealed class AppContext : Context
        {
        }
    }
}
