// Stand-in for the Android host: Context, intents and broadcasts, shared preferences kept in a file,
// and the few App, OS, Net, Util, Views and Widget members the parts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        /// <summary>Where the host keeps the app's data (shared_prefs/...): INSTALLAPP_ANDROID_DATA, else a folder in the user's local data.</summary>
        public static string HostDataFolder { get; set; } = Environment.GetEnvironmentVariable("INSTALLAPP_ANDROID_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "InstallApp.Android");

        static readonly List<Tuple<Context, BroadcastReceiver, IntentFilter, SynchronizationContext>> receivers = new List<Tuple<Context, BroadcastReceiver, IntentFilter, SynchronizationContext>>();

        public PM.PackageManager PackageManager { get; } = new PM.PackageManager();

        /// <summary>The host has no other apps: the started intent is shown on the console.</summary>
        public virtual void StartActivity(Intent intent)
        {
            Console.WriteLine($"[android] start activity: {intent.Action} {intent.Data} {intent.Type} {intent.Package}");
        }

        /// <summary>The receiver gets its broadcasts on the registering thread's message loop (the app's main thread), if it has one.</summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
                receivers.Add(Tuple.Create(this, receiver, filter, SynchronizationContext.Current));
            // Always null, since this stub keeps no sticky broadcasts. Android returns the last
            // sticky intent matching the filter, if there is one.
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
                receivers.RemoveAll(r => r.Item2 == receiver);
        }

        /// <summary>
        /// Delivers to every receiver whose filter holds the action, off the caller's thread, in order: on the receiver's
        /// message loop if it has one; a receiver unregistered meanwhile gets nothing.
        /// </summary>
        internal static void Broadcast(Intent intent)
        {
            Tuple<Context, BroadcastReceiver, IntentFilter, SynchronizationContext>[] targets;
            lock (receivers)
                targets = receivers.Where(r => r.Item3.HasAction(intent.Action)).ToArray();
            lock (broadcastLock)
                broadcasts = broadcasts.ContinueWith(_ =>
                {
                    foreach (var t in targets)
                    {
                        SendOrPostCallback deliver = state =>
                        {
                            lock (receivers)
                                if (!receivers.Contains(t))
                                    return;
                            t.Item2.OnReceive(t.Item1, intent);
                        };
                        if (t.Item4 != null)
                            t.Item4.Post(deliver, null);
                        else
                            deliver(null);
                    }
                }, TaskScheduler.Default);
        }

        static readonly object broadcastLock = new object();
        static Task broadcasts = Task.CompletedTask;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

        public string Package { get; private set; }

        public Intent SetPackage(string packageName) { Package = packageName; return this; }

        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }

        public Intent PutExtra(string name, long value) { extras[name] = value; return this; }

        public Intent PutExtra(string name, bool value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, short value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, Android.OS.IParcelable value) { extras[name] = value; return this; }

        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public short GetShortExtra(string name, short defaultValue) => extras.TryGetValue(name, out var v) && v is short s ? s : defaultValue;
        public Java.Lang.Object GetParcelableExtra(string name) => extras.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();

        public IntentFilter()
        {
        }

        public void AddAction(string action) => actions.Add(action);

        public bool HasAction(string action) => actions.Contains(action);
    }

    public interface ISharedPreferences : IJavaObject
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        bool Commit();
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }

    /// <summary>Preferences kept as a JSON map of strings in one file; one instance per file.</summary>
    sealed class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferencesFile> open = new Dictionary<string, SharedPreferencesFile>();

        readonly string path;
        readonly Dictionary<string, string> values;

        SharedPreferencesFile(string path)
        {
            this.path = path;
            values = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        internal static SharedPreferencesFile Get(string path)
        {
            lock (open)
            {
                if (!open.TryGetValue(path, out var prefs))
                    open[path] = prefs = new SharedPreferencesFile(path);
                return prefs;
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (values)
                return values.TryGetValue(key, out var v) ? v : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferencesFile prefs;
            readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            public Editor(SharedPreferencesFile prefs)
            {
                this.prefs = prefs;
            }

            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }

            public ISharedPreferencesEditor Remove(string key) { changes[key] = null; return this; }

            public bool Commit()
            {
                lock (prefs.values)
                {
                    foreach (var c in changes)
                    {
                        if (c.Value == null)
                            prefs.values.Remove(c.Key);
                        else
                            prefs.values[c.Key] = c.Value;
                    }
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(prefs.path));
                        File.WriteAllText(prefs.path + ".tmp", JsonSerializer.Serialize(prefs.values));
                        File.Move(prefs.path + ".tmp", prefs.path, true);
                        return true;
                    }
                    catch (IOException)
                    {
                        return false;
                    }
                }
            }
        }
    }
}

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";

        internal PackageManager()
        {
        }

        /// <summary>The host's radio has classic and LE Bluetooth.</summary>
        public bool HasSystemFeature(string name) => name == FeatureBluetoothLe;

        static readonly Dictionary<string, PackageInfo> installed = new Dictionary<string, PackageInfo>();

        /// <summary>Puts another program's package on the phone (a plain stand-in: its launch is shown on the console).</summary>
        public static void Install(string packageName, string versionName, int versionCode)
        {
            lock (installed)
                installed[packageName] = new PackageInfo { PackageName = packageName, VersionName = versionName, VersionCode = versionCode };
        }

        public static void Uninstall(string packageName)
        {
            lock (installed)
                installed.Remove(packageName);
        }

        /// <summary>The app's own package as its AndroidManifest.xml (next to the program) declares it, or an installed one.</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var own = OwnPackage;
            if (own != null && own.PackageName == packageName)
                return own;
            lock (installed)
                return installed.TryGetValue(packageName, out var info) ? info : throw new NameNotFoundException(packageName);
        }

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            lock (installed)
                return installed.ContainsKey(packageName) ? new Intent(Intent.ActionMain).SetPackage(packageName) : null;
        }

        internal static PackageInfo OwnPackage
        {
            get
            {
                var path = System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
                if (!File.Exists(path))
                    return null;
                var manifest = System.Xml.Linq.XDocument.Load(path).Root;
                string attr(string name) => manifest.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;
                return new PackageInfo { PackageName = attr("package"), VersionName = attr("versionName"), VersionCode = int.Parse(attr("versionCode") ?? "0") };
            }
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }
    }
}

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
        {
            return Android.Content.SharedPreferencesFile.Get(Path.Combine(Android.Content.Context.HostDataFolder, "shared_prefs", "default_preferences.json"));
        }
    }
}

namespace Android.App
{
    public partial class Activity : Android.Content.Context
    {
        public Android.Views.Window Window { get; }

        public Activity()
        {
            Window = new Android.Views.Window(this);
        }
    }
}

namespace Android.OS
{
    public interface IParcelable : IJavaObject
    {
    }

    public enum BuildVersionCodes
    {
        JellyBean = 16,
        JellyBeanMr2 = 18,
        P = 28,
        R = 30,
    }

    public class Build
    {
        public class VERSION
        {
            /// <summary>
            /// Fixed at P (28), whereas a device reports its own API level, so every SdkInt check
            /// takes the same branch.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);

        /// <summary>The first value of the query parameter, decoded; null when the query has none.</summary>
        public string GetQueryParameter(string key)
        {
            var text = ToString();
            var query = text.IndexOf('?') < 0 ? "" : text.Substring(text.IndexOf('?') + 1).Split('#')[0];
            return query.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => System.Net.WebUtility.UrlDecode(p[0]) == key)
                .Select(p => p.Length > 1 ? System.Net.WebUtility.UrlDecode(p[1]) : "").FirstOrDefault();
        }

        public static Uri FromFile(Java.IO.File file) => new StringUri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        sealed class StringUri : Uri
        {
            readonly string text;

            public StringUri(string text)
            {
                this.text = text;
            }

            public override string ToString() => text;
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);

        static int Write(string level, string tag, string msg)
        {
            var line = $"{level}/{tag}: {msg}";
            Console.WriteLine(line);
            return line.Length;
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Center = 17,
    }

    public partial class View : Java.Lang.Object
    {
        public View(Android.Content.Context context)
        {
            Context = context;
        }

        public Android.Content.Context Context { get; }

        /// <summary>
        /// There is no view hierarchy here, so every view is its own root. On Android, RootView
        /// climbs to the topmost view of the window.
        /// </summary>
        public View RootView => this;
    }

    public partial class Window : Java.Lang.Object
    {
        internal Window(Android.Content.Context context)
        {
            DecorView = new View(context);
        }

        public View DecorView { get; }
    }
}

namespace Android.Widget
{
    public partial class PopupWindow : Java.Lang.Object
    {
        public bool IsShowing { get; private set; }

        public void ShowAtLocation(Android.Views.View parent, Android.Views.GravityFlags gravity, int x, int y)
        {
            // Gravity and offsets are ignored and nothing is drawn; the popup is only marked as
            // showing and handed to AndroidHost.Shown. Android places the window at the given
            // gravity and offsets.
            IsShowing = true;
            Android.App.AndroidHost.Shown(this);
        }
    }
}
