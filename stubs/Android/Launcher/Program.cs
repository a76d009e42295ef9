// Stand-in for the phone's host side (the launcher): a console doing what the phone does for the app. It sets the
// phone's culture, puts the stand-in units of the data file in range, starts the app's MainLauncher activity, shows
// the current screen as text (views with their id names and texts or states, list items, dialogs, popups, toasts,
// the options menu) and takes the person's taps, typing, picks, menu items, back, scanned codes and photos from
// standard input, one command per line ("help" lists them). The app's own log goes to standard error.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;

namespace Launcher
{
    public static class Program
    {
        public const string Help = "commands: tap <view> | type <view> <text> | key <view> done|go | pick [<list>] <n>|<text> | hold [<list>] <n>|<text> | menu <item>|up | back"
            + " | scan [<code>] | photo [<file>] | web <url> | install <package> [<version code>] | wait [<seconds>|<text>] | quit"
            + "    (<view>: id name, label as shown (Button#2) or its text)";

        /// <summary>Arguments: the unit data file (default: data.json next to the program).</summary>
        public static int Main(string[] args)
        {
            // The phone's culture; this machine may have no culture data.
            AppContext.SetSwitch("System.Globalization.PredefinedCulturesOnly", false);
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            var screen = Console.Out;
            Console.SetOut(new PhoneLog(Console.Error));
            TalvatroUnits.UnitPeer.RegisterAll(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data.json"));
            new Host(screen).Run(Console.In);
            return 0;
        }
    }

    /// <summary>The app's console output (its log) to standard error; the phone's own lines (another app started) are shown too.</summary>
    public sealed class PhoneLog : TextWriter
    {
        readonly TextWriter log;

        public PhoneLog(TextWriter log)
        {
            this.log = log;
        }

        public static ConcurrentQueue<string> Shown { get; } = new ConcurrentQueue<string>();

        public override Encoding Encoding => log.Encoding;

        public override void Write(char value) => log.Write(value);

        public override void WriteLine(string value)
        {
            log.WriteLine(value);
            if (value?.StartsWith("[android] ") == true)
                Shown.Enqueue(value.Substring(10));
        }
    }

    /// <summary>The phone's screen and the person's hands: one command per line, the screen shown after each.</summary>
    public sealed class Host
    {
        readonly TextWriter screen;
        readonly Given photos = new Given(), codes = new Given();
        readonly List<KeyValuePair<string, View>> targets = new List<KeyValuePair<string, View>>();
        readonly Dictionary<View, string> fragments = new Dictionary<View, string>();
        readonly Dictionary<AutoCompleteTextView, List<View>> suggestions = new Dictionary<AutoCompleteTextView, List<View>>();
        int toastsShown;

        public Host(TextWriter screen)
        {
            this.screen = screen;
        }

        public void Run(TextReader input)
        {
            Plugin.Media.CrossMedia.PhotoSource = photos.Ask;
            ZXing.Mobile.MobileBarcodeScanner.CodeSource = codes.Ask;
            AndroidHost.StartMainLauncher(Assembly.Load("InstallApp.Droid"));
            Show(Settle(30, null));
            string line;
            while ((line = input.ReadLine()?.Trim()) != null && line != "quit")
            {
                if (line.StartsWith("#"))
                    continue;
                screen.WriteLine("> " + line);
                string until = null;
                var seconds = 10;
                try
                {
                    Do(line, ref until, ref seconds);
                }
                catch (Exception e)
                {
                    screen.WriteLine("! " + (e.InnerException ?? e).Message);
                }
                Show(Settle(seconds, until));
                if (AndroidHost.CurrentActivity == null)
                    break;
            }
            AndroidHost.UiThread.Run(() =>
            {
                foreach (var activity in AndroidHost.Activities.Reverse())
                    activity.Finish();
            });
            AndroidHost.UiThread.WaitIdle();
        }

        void Do(string line, ref string until, ref int seconds)
        {
            var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            var (name, arg) = rest.Contains(' ') ? (rest.Substring(0, rest.IndexOf(' ')), rest.Substring(rest.IndexOf(' ') + 1)) : (rest, "");
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "help":
                    screen.WriteLine(Program.Help);
                    return;
                case "back":
                    // The camera (photo or QR) covers the screen while it waits: back closes it.
                    if (codes.Waiting || photos.Waiting)
                        (codes.Waiting ? codes : photos).Give(null);
                    else
                        AndroidHost.Back();
                    return;
                case "scan":
                    codes.Give(rest == "" ? null : rest);
                    return;
                case "photo":
                    photos.Give(rest == "" ? null : Path.GetFullPath(rest));
                    return;
                case "install":
                    Android.Content.PM.PackageManager.Install(name, "1.0", arg == "" ? 1 : int.Parse(arg));
                    return;
                case "wait":
                    if (int.TryParse(rest, out var s))
                        Thread.Sleep(s * 1000);
                    else if (rest != "")
                        (until, seconds) = (rest, 30);
                    return;
            }
            AndroidHost.UiThread.Run(() =>
            {
                Render();
                switch (words[0])
                {
                    case "tap":
                        Find(rest).PerformClick();
                        break;
                    case "type":
                        Type(name, arg);
                        break;
                    case "key":
                        ((TextView)Find(name)).OnEditorAction(arg == "go" ? ImeAction.Go : ImeAction.Done);
                        break;
                    case "pick":
                    case "hold":
                        Pick(words[0] == "hold", rest);
                        break;
                    case "menu":
                        Menu(rest);
                        break;
                    case "web":
                        targets.Select(t => t.Value).OfType<WebView>().First().Navigate(rest);
                        break;
                    default:
                        throw new ArgumentException("unknown command; " + Program.Help);
                }
            });
        }

        void Type(string name, string text)
        {
            var menuItem = AndroidHost.CurrentActivity?.OptionsMenu?.Items.FirstOrDefault(i => IdName(i.ItemId) == name && i.ActionView is SearchView);
            if (menuItem != null)
            {
                ((SearchView)menuItem.ActionView).SetQuery(text, false);
                return;
            }
            var view = Find(name);
            view.RequestFocus();
            if (view is SeekBar seek)
                seek.Progress = int.Parse(text);
            else if (view is CompoundButton check)
                check.Checked = bool.Parse(text);
            else
                ((TextView)view).Text = text;
        }

        /// <summary>Picks a row (by number or by a text it shows) of the named list, else of the open dialog (its items or its list; nothing under it) or the first list.</summary>
        void Pick(bool hold, string rest)
        {
            var words = rest.Split(' ', 2);
            var view = words.Length == 2 && targets.Any(t => t.Key == words[0]) ? Find(words[0]) : null;
            var which = view != null ? words[1] : rest;
            var dialog = AndroidHost.Windows.LastOrDefault() as AlertDialog;
            if (view == null && dialog?.Items != null)
            {
                dialog.PickItem(Index(which, dialog.Items));
                return;
            }
            view = view ?? targets.Select(t => t.Value).FirstOrDefault(v => (v is AdapterView || v is AutoCompleteTextView) && (dialog == null || Within(v, dialog.View)))
                ?? throw new ArgumentException(dialog == null ? "no list on the screen" : "no list in the dialog");
            var rows = view is AutoCompleteTextView complete ? suggestions.GetValueOrDefault(complete) ?? new List<View>()
                : Enumerable.Range(0, ((ViewGroup)view).ChildCount).Select(((ViewGroup)view).GetChildAt).ToList();
            var n = Index(which, rows.Select(Texts).ToList());
            if (view is Spinner spinner)
                spinner.SetSelection(n);
            else if (view is AutoCompleteTextView)
                ((AutoCompleteTextView)view).PerformCompletion(n);
            else if (hold)
                ((AdapterView)view).PerformItemLongClick(n);
            else
                ((AdapterView)view).PerformItemClick(rows[n], n, n);
        }

        static bool Within(View view, View root) => view != null && (view == root || Within(view.Parent, root));

        static int Index(string which, IList<string> rows)
        {
            var n = int.TryParse(which, out var i) ? i : rows.ToList().FindIndex(r => r.Contains(which, StringComparison.OrdinalIgnoreCase));
            return n >= 0 && n < rows.Count ? n : throw new ArgumentException("no row " + which);
        }

        /// <summary>The texts a view and its descendants show.</summary>
        static string Texts(View view) => string.Join(" ", new[] { (view as TextView)?.Text }
            .Concat(Enumerable.Range(0, (view as ViewGroup)?.ChildCount ?? 0).Select(i => Texts(((ViewGroup)view).GetChildAt(i)))).Where(t => !string.IsNullOrEmpty(t)));

        void Menu(string name)
        {
            var activity = AndroidHost.CurrentActivity;
            if (name == "up")
            {
                activity.OnOptionsItemSelected(new HomeItem());
                return;
            }
            var item = activity.OptionsMenu?.Items.FirstOrDefault(i => i.IsVisible && (IdName(i.ItemId) == name || string.Equals(i.TitleFormatted, name, StringComparison.OrdinalIgnoreCase)));
            activity.OnOptionsItemSelected(item ?? throw new ArgumentException("no menu item " + name));
        }

        /// <summary>A view shown now by its label (id name, or kind#n), else by its text (the top window's first).</summary>
        View Find(string name)
        {
            return targets.FirstOrDefault(t => t.Key == name).Value
                ?? targets.Select(t => t.Value).Reverse().OfType<TextView>().FirstOrDefault(v => string.Equals(v.Text, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException("no view " + name + " on the screen");
        }

        void Show(string text)
        {
            screen.Write(text);
            var toasts = AndroidHost.Toasts;
            foreach (var toast in toasts.Skip(toastsShown))
                screen.WriteLine("toast: " + toast);
            toastsShown = toasts.Count;
            while (PhoneLog.Shown.TryDequeue(out var phone))
                screen.WriteLine("phone: " + phone);
            screen.WriteLine();
            screen.Flush();
        }

        /// <summary>Waits until the screen stays the same for a moment (or shows the text awaited), at most the seconds given.</summary>
        string Settle(int seconds, string until)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            string last = null;
            var same = 0;
            while (true)
            {
                AndroidHost.UiThread.WaitIdle(2000, 100);
                var now = AndroidHost.UiThread.Run(Render);
                same = now == last ? same + 1 : 0;
                if (until != null ? now.Contains(until) : same >= 3)
                    return now;
                if (DateTime.UtcNow > end)
                    return now + (until != null ? "! not shown: " + until + "\n" : "");
                last = now;
                Thread.Sleep(100);
            }
        }

        /// <summary>The screen as text; on the UI thread. Labels the views it shows for the commands.</summary>
        string Render()
        {
            var text = new StringBuilder();
            targets.Clear();
            fragments.Clear();
            var activity = AndroidHost.CurrentActivity;
            if (activity == null)
                text.AppendLine("(no activity: the app is closed)");
            else
            {
                text.AppendLine($"== {activity.GetType().Name}: {activity.ActionBar.Title}{(activity.ActionBar.DisplayHomeAsUp ? "  (up)" : "")}");
                var items = activity.OptionsMenu?.Items.Where(i => i.IsVisible).Select(i => $"{IdName(i.ItemId)} \"{i.TitleFormatted}\"").ToArray();
                if (items?.Length > 0)
                    text.AppendLine("menu: " + string.Join("  ", items));
                foreach (var f in activity.FragmentManager.Shown().Where(f => f.View != null))
                    fragments[f.View] = f.GetType().Name;
                Tree(text, activity.ContentView, 1);
            }
            foreach (var window in AndroidHost.Windows)
            {
                if (window is AlertDialog dialog)
                {
                    text.AppendLine($"-- dialog \"{dialog.Title}\"" + (dialog.Message != null ? ": " + dialog.Message : ""));
                    Tree(text, dialog.View, 1);
                    for (var i = 0; i < (dialog.Items?.Length ?? 0); i++)
                        text.AppendLine($"  [{i}] {dialog.Items[i]}");
                    foreach (var button in dialog.Buttons.Values)
                        Tree(text, button, 1);
                }
                else if (window is PopupWindow popup)
                {
                    text.AppendLine("-- popup");
                    Tree(text, popup.ContentView, 1);
                }
            }
            if (photos.Waiting)
                text.AppendLine("camera: waiting for a photo (photo <file>, or photo to cancel)");
            if (codes.Waiting)
                text.AppendLine("QR scanner: waiting for a code (scan <code>, or scan to cancel)");
            return text.ToString();
        }

        void Tree(StringBuilder text, View view, int depth)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            if (fragments.TryGetValue(view, out var fragment))
                text.Append(' ', 2 * depth++).AppendLine($"[{fragment}]");
            var line = Describe(view);
            if (line != null)
                text.Append(' ', 2 * depth++).AppendLine(line);
            if (view is AutoCompleteTextView complete && complete.Adapter?.Count > 0)
            {
                if (!suggestions.TryGetValue(complete, out var rows))
                {
                    suggestions[complete] = rows = Enumerable.Range(0, complete.Adapter.Count).Select(i => complete.Adapter.GetView(i, null, null)).ToList();
                    complete.Adapter.DataSetChanged += (s, e) => suggestions.Remove(complete);
                }
                for (var i = 0; i < rows.Count; i++)
                    text.Append(' ', 2 * depth).AppendLine($"[{i}] " + Row(rows[i]));
            }
            var group = view as ViewGroup;
            for (var i = 0; i < (group?.ChildCount ?? 0); i++)
            {
                if (view is AdapterView)
                    text.Append(' ', 2 * depth).AppendLine($"[{i}] " + Row(group.GetChildAt(i)));
                else
                    Tree(text, group.GetChildAt(i), depth);
            }
        }

        /// <summary>A list row on one line: what its shown views show.</summary>
        string Row(View view)
        {
            var parts = new List<string>();
            void Walk(View v)
            {
                if (v.Visibility != ViewStates.Visible)
                    return;
                if (Describe(v) is string d)
                    parts.Add(d);
                for (var i = 0; i < ((v as ViewGroup)?.ChildCount ?? 0); i++)
                    Walk(((ViewGroup)v).GetChildAt(i));
            }
            Walk(view);
            return string.Join("  ", parts) + (view.Alpha < 1 ? "  (dimmed)" : "");
        }

        /// <summary>One view: its label (id name, or kind#n for what a person can act on) and its text or state.</summary>
        string Describe(View view)
        {
            var id = IdName(view.Id);
            string state;
            switch (view)
            {
                case CompoundButton check: state = (check.Checked ? "[x] " : "[ ] ") + Quote(check.Text); break;
                case EditText edit: state = Quote(edit.InputType?.Contains("Password") == true ? new string('*', edit.Text.Length) : edit.Text) + (edit.Text == "" && edit.Hint != null ? $" ({edit.Hint})" : ""); break;
                case Button button: state = Quote(button.Text); break;
                case TextView label: state = label.Text == "" ? null : Quote(label.Text); break;
                case SeekBar seek: state = $"{seek.Progress} of {seek.Max}"; break;
                case ProgressBar _: state = "(busy)"; break;
                case MvvmCross.Binding.Droid.Views.MvxImageView fetched when fetched.Fetch != null: state = $"<{fetched.ImageUrl.Split('?')[0]}> {fetched.Fetch}"; break;
                case ImageView image: state = image.Source == null ? null : $"<{Path.GetFileName(image.Source)}>"; break;
                case WebView web: state = $"page {web.Url} ({web.Status ?? "loading"})"; break;
                case Spinner spinner: state = $"({spinner.ChildCount} items, [{spinner.SelectedItemPosition}] selected)"; break;
                case ExpandableListView groups: state = $"({groups.ChildCount} rows)"; break;
                case AdapterView list: state = $"({list.ChildCount} items)"; break;
                default: state = null; break;
            }
            if (state == null && id == null)
                return null;
            if (!(view is TextView) || view is Button || view is EditText || id != null)
            {
                var name = id ?? view.GetType().Name;
                var label = targets.Any(t => t.Key == name) ? name + "#" + targets.Count(t => t.Key == name || t.Key.StartsWith(name + "#")) : name;
                targets.Add(new KeyValuePair<string, View>(label, view));
                state = label + (state == null ? "" : " " + state);
            }
            return state + (view.Enabled ? "" : " (disabled)");
        }

        static string Quote(string text) => "\"" + text.Replace("\n", "\\n") + "\"";

        static string IdName(int id) => id == 0 ? null : AppResources.Name("Id", id);

        /// <summary>The action bar's Up arrow.</summary>
        sealed class HomeItem : IMenuItem
        {
            public int ItemId => Android.Resource.Id.Home;
            public string TitleFormatted => "up";
            public bool IsVisible => true;
            public View ActionView => null;
            /// <summary>
            /// SetTitle ignores the title given and returns the item unchanged, and SetVisible
            /// below ignores its flag, whereas Android's MenuItem setTitle and setVisible change
            /// the item; this item keeps the title "up" and always stays visible.
            /// </summary>
            public IMenuItem SetTitle(Java.Lang.ICharSequence title) => this;
            public IMenuItem SetVisible(bool visible) => this;
        }

        /// <summary>What the person gives a device of the phone (camera, QR camera), before or after it asks.</summary>
        sealed class Given
        {
            readonly Queue<string> given = new Queue<string>();
            TaskCompletionSource<string> asked;

            public bool Waiting { get { lock (given) return asked != null; } }

            public Task<string> Ask()
            {
                lock (given)
                {
                    if (given.Count > 0)
                        return Task.FromResult(given.Dequeue());
                    asked = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
                    return asked.Task;
                }
            }

            public void Give(string value)
            {
                lock (given)
                {
                    if (asked == null)
                        given.Enqueue(value);
                    else
                        asked.SetResult(value);
                    asked = null;
                }
            }
        }
    }
}
