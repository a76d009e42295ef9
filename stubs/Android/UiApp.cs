// Stand-in for Android.App's screens: activities with their lifecycle, content view, action bar and options menu;
// framework fragments with FragmentManager transactions and back stack; alert dialogs; and the attribute and enum
// types the app declares its activities with.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value ?? "";
        }

        public override string ToString() => value;
    }

    public interface IRunnable
    {
        void Run();
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Content
{
    public partial class Context
    {
        public const string InputMethodService = "input_method";

        /// <summary>
        /// Only the input method name gives a service in this stub. Any other name gives null,
        /// while Android gives the matching system service for each name it knows.
        /// </summary>
        public virtual object GetSystemService(string name) => name == InputMethodService ? Android.Views.InputMethods.InputMethodManager.Instance : null;

        public string GetString(int resId) => Android.Util.AppResources.GetString(resId);

        /// <summary>
        /// Wraps the id without looking it up, so an unknown id still gives a drawable here.
        /// Android throws a resource not-found exception for an id that does not exist.
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable { ResourceId = id };

        /// <summary>The app's package name, from its manifest.</summary>
        public string PackageName => Android.Content.PM.PackageManager.OwnPackage?.PackageName;

        /// <summary>The app's private files folder, under the host's data folder.</summary>
        public Java.IO.File FilesDir => new Java.IO.File(System.IO.Directory.CreateDirectory(System.IO.Path.Combine(HostDataFolder, "files")).FullName);
    }

    public partial class Intent
    {
        /// <summary>
        /// The package context is ignored and the type alone names the target. Android builds the
        /// component name from that context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        /// <summary>The activity class the intent starts.</summary>
        public Type Component { get; private set; }

        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
    }

    public enum DialogButtonType
    {
        Negative = -2,
        Positive = -1,
    }

    public interface IDialogInterface
    {
        void Dismiss();

        void Cancel();
    }

    public interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Locale = 4,
        LayoutDirection = 8192,
    }
}

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public enum PopBackStackFlags
    {
        None = 0,
        Inclusive = 1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Label { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }

        public bool DisplayHomeAsUp { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUp = showHomeAsUp;
    }

    public partial class Activity
    {
        Intent intent;
        Activity caller;
        int requestCode = -1;
        Menu optionsMenu;
        List<Fragment> menuFragments = new List<Fragment>();

        public Intent Intent => intent;

        public ActionBar ActionBar { get; } = new ActionBar();

        public FragmentManager FragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this, null));
        FragmentManager fragmentManager;

        /// <summary>The content view set by SetContentView.</summary>
        public View ContentView { get; private set; }

        public View CurrentFocus { get; internal set; }

        public bool IsFinishing { get; private set; }

        public bool IsResumed { get; private set; }

        /// <summary>The options menu as built from the shown fragments (rebuilt on each change).</summary>
        public IMenu OptionsMenu => optionsMenu;

        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public MenuInflater MenuInflater => new MenuInflater(this);

        internal bool NoHistory => GetType().GetCustomAttributes(typeof(ActivityAttribute), true).Cast<ActivityAttribute>().Any(a => a.NoHistory);

        internal void Attach(Intent intent, Activity caller, int requestCode)
        {
            this.intent = intent;
            this.caller = caller;
            this.requestCode = requestCode;
        }

        internal void DoCreate()
        {
            OnCreate(null);
            if (IsFinishing)
                return;
            OnStart();
            OnResume();
            IsResumed = true;
        }

        internal void DoPause()
        {
            if (!IsResumed)
                return;
            IsResumed = false;
            OnPause();
        }

        internal void DoStop() => OnStop();

        internal void DoRestart()
        {
            OnStart();
            OnResume();
            IsResumed = true;
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
            FragmentManager.Dispatch(f => f.OnStart());
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
            FragmentManager.Dispatch(f => f.OnStop());
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        /// <summary>Pops the fragment back stack, else finishes.</summary>
        public virtual void OnBackPressed()
        {
            if (FragmentManager.BackStackEntryCount > 0)
                FragmentManager.PopBackStack();
            else
                Finish();
        }

        /// <summary>
        /// The base method asks the menu fragments itself. Android asks fragments from its
        /// menu-selection dispatch only after this method returns false. So in this stub, an
        /// override that does not call base keeps items from reaching fragments.
        /// </summary>
        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return menuFragments.Any(f => f.IsAdded && f.OnOptionsItemSelected(item));
        }

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));

        public void SetContentView(View view)
        {
            ContentView = view;
            FragmentManager.ExecutePendingTransactions();
        }

        public void SetResult(Result resultCode, Intent data = null)
        {
            resultToCaller = resultCode;
            dataToCaller = data;
        }
        Result resultToCaller;
        Intent dataToCaller;

        public View FindViewById(int id) => ContentView?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

        /// <summary>The app's own activity starts after the current message, as on the phone.</summary>
        public override void StartActivity(Intent intent)
        {
            if (intent.Component == null)
                base.StartActivity(intent);
            else
                new Handler().Post(() => AndroidHost.Start(this, intent, -1));
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            if (intent.Component == null)
                base.StartActivity(intent);
            else
                new Handler().Post(() => AndroidHost.Start(this, intent, requestCode));
        }

        public void RunOnUiThread(Action action) => new Handler().Post(action);

        /// <summary>
        /// Pause, stop and destroy run within this call, and the caller's OnActivityResult follows
        /// at once. On Android, finish only requests these, and the callbacks and the result come
        /// later from the system.
        /// </summary>
        public void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            var top = AndroidHost.CurrentActivity == this;
            DoPause();
            if (top || !NoHistory)
                OnStop();
            FragmentManager.Dispatch(f => f.DoDestroy());
            OnDestroy();
            AndroidHost.Finished(this);
            if (requestCode >= 0 && caller != null && !caller.IsFinishing)
                caller.OnActivityResult(requestCode, resultToCaller, dataToCaller);
        }

        /// <summary>Rebuilds the options menu from the fragments that show one.</summary>
        public void InvalidateOptionsMenu()
        {
            // The menu is rebuilt within the call from fragments alone. Android rebuilds it later
            // and also asks the activity's own onCreateOptionsMenu and onPrepareOptionsMenu.
            foreach (var f in menuFragments)
                f.OnDestroyOptionsMenu();
            optionsMenu = new Menu();
            menuFragments = FragmentManager.Shown().Where(f => f.HasOptionsMenu).ToList();
            foreach (var f in menuFragments)
                f.OnCreateOptionsMenu(optionsMenu, MenuInflater);
        }
    }

    public class Fragment : Java.Lang.Object
    {
        FragmentManager childFragmentManager;

        public Activity Activity { get; internal set; }

        public Context Context => Activity;

        public View View { get; private set; }

        public bool IsAdded => Activity != null;

        internal FragmentManager Manager { get; set; }

        internal int ContainerId { get; set; }

        internal bool HasOptionsMenu { get; private set; }

        public string Tag { get; internal set; }

        public FragmentManager ChildFragmentManager => childFragmentManager ?? (childFragmentManager = new FragmentManager(Activity, this));

        public string GetString(int resId) => Android.Util.AppResources.GetString(resId);

        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;

        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
            childFragmentManager?.Dispatch(f => f.OnStart());
        }

        public virtual void OnStop()
        {
            childFragmentManager?.Dispatch(f => f.OnStop());
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual void OnDestroyOptionsMenu()
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>Creates the view, puts it into the container and starts the fragment.</summary>
        internal void DoShow(ViewGroup container, bool started)
        {
            var view = OnCreateView(LayoutInflater.From(Activity), container, null);
            View = view;
            if (view != null)
                OnViewCreated(view, null);
            // Clears every view in the container, including ones no fragment added. Android's
            // replace removes only the views of fragments in that container.
            container.RemoveAllViews();
            if (view != null)
                container.AddView(view);
            childFragmentManager?.Reshow();
            childFragmentManager?.ExecutePendingTransactions();
            if (started)
                OnStart();
        }

        internal void DoHide(bool started)
        {
            if (started)
                OnStop();
            childFragmentManager?.Dispatch(f => f.DoDestroyView());
            DoDestroyView();
        }

        internal void DoDestroyView()
        {
            if (View == null)
                return;
            OnDestroyView();
            View.Parent?.RemoveView(View);
            View = null;
        }

        internal void DoDestroy()
        {
            childFragmentManager?.Dispatch(f => f.DoDestroy());
            DoDestroyView();
            OnDestroy();
        }
    }

    /// <summary>
    /// Fragments in containers of the activity (or of a parent fragment), with a back stack of transactions.
    /// Commits run on the UI thread after the current message, as on the phone; pending ones run when the
    /// container appears (SetContentView, a parent's view).
    /// </summary>
    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity activity;
        readonly Fragment parent;
        readonly Dictionary<int, Fragment> shown = new Dictionary<int, Fragment>();
        readonly List<Dictionary<int, Fragment>> backStack = new List<Dictionary<int, Fragment>>();
        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();

        internal FragmentManager(Activity activity, Fragment parent)
        {
            this.activity = activity;
            this.parent = parent;
        }

        public int BackStackEntryCount => backStack.Count;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentById(int id) => shown.TryGetValue(id, out var f) ? f : null;

        /// <summary>A shown fragment by its tag, else one kept in the back stack.</summary>
        public Fragment FindFragmentByTag(string tag) => shown.Values.Concat(backStack.SelectMany(s => s.Values)).FirstOrDefault(f => f.Tag as string == tag);

        /// <summary>The fragments shown now, with their shown children.</summary>
        public IEnumerable<Fragment> Shown() => shown.Values.ToArray().SelectMany(f => new[] { f }.Concat(f.IsAdded ? f.ChildFragmentManager.Shown() : Enumerable.Empty<Fragment>()));

        internal void Dispatch(Action<Fragment> action)
        {
            foreach (var f in shown.Values.ToArray())
                action(f);
        }

        View Host => parent != null ? parent.View : activity.ContentView;

        bool Started => activity.IsResumed || (parent != null && parent.View != null);

        internal void Commit(FragmentTransaction transaction)
        {
            pending.Add(transaction);
            new Handler().Post(() => ExecutePendingTransactions());
        }

        public bool ExecutePendingTransactions()
        {
            if (Host == null || pending.Count == 0)
                return false;
            var ready = pending.ToArray();
            pending.Clear();
            foreach (var t in ready)
            {
                if (t.AddsToBackStack)
                    backStack.Add(new Dictionary<int, Fragment>(shown));
                foreach (var (container, fragment) in t.Replacements)
                    Show(container, fragment);
            }
            activity.InvalidateOptionsMenu();
            return true;
        }

        void Show(int containerId, Fragment fragment)
        {
            // A missing container throws InvalidOperationException here. Android throws
            // IllegalArgumentException with a "No view found for id" message.
            var container = Host.FindViewById(containerId) as ViewGroup ?? throw new InvalidOperationException($"no container {containerId}");
            if (shown.TryGetValue(containerId, out var old) && old != fragment)
                old.DoHide(Started);
            shown[containerId] = fragment;
            if (!fragment.IsAdded)
            {
                fragment.Activity = activity;
                fragment.OnCreate(null);
            }
            fragment.DoShow(container, Started);
        }

        /// <summary>The parent fragment's view was made again (back from the back stack): its shown fragments get theirs again.</summary>
        internal void Reshow()
        {
            foreach (var entry in shown.ToArray())
                Show(entry.Key, entry.Value);
        }

        public void PopBackStack() => new Handler().Post(() => PopBackStackImmediate(null, PopBackStackFlags.None, 1));

        /// <summary>
        /// The name is ignored here. Inclusive pops every entry, and anything else pops one.
        /// Android pops back to the entry with that name, removing it too when Inclusive is set,
        /// and a null name with Inclusive pops all.
        /// </summary>
        public void PopBackStack(string name, PopBackStackFlags flags) => new Handler().Post(() => PopBackStackImmediate(name, flags, flags == PopBackStackFlags.Inclusive ? int.MaxValue : 1));

        void PopBackStackImmediate(string name, PopBackStackFlags flags, int count)
        {
            if (backStack.Count == 0)
                return;
            var restore = backStack[Math.Max(0, backStack.Count - count)];
            backStack.RemoveRange(Math.Max(0, backStack.Count - count), Math.Min(count, backStack.Count));
            foreach (var id in shown.Keys.ToArray())
            {
                if (restore.TryGetValue(id, out var f) && f == shown[id])
                    continue;
                var gone = shown[id];
                shown.Remove(id);
                gone.DoHide(Started);
                if (!backStack.Any(s => s.ContainsValue(gone)) && !restore.ContainsValue(gone))
                    gone.DoDestroy();
            }
            foreach (var entry in restore.Where(r => !shown.ContainsKey(r.Key)))
                Show(entry.Key, entry.Value);
            activity.InvalidateOptionsMenu();
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        internal List<(int, Fragment)> Replacements { get; } = new List<(int, Fragment)>();

        internal bool AddsToBackStack { get; private set; }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            fragment.Tag = tag;
            Replacements.Add((containerViewId, fragment));
            return this;
        }

        /// <summary>
        /// The name is not kept, so PopBackStack cannot find this entry by it.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name)
        {
            AddsToBackStack = true;
            return this;
        }

        public int Commit()
        {
            manager.Commit(this);
            // Always 0 here. Android's commit returns the back stack entry's identifier when
            // AddToBackStack was called, and a negative number otherwise.
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        IDialogInterfaceOnDismissListener dismissListener;

        public bool IsShowing { get; private set; }

        public bool Cancelable { get; internal set; } = true;

        public event EventHandler DismissEvent;

        public void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            AndroidHost.Shown(this);
        }

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            AndroidHost.Hidden(this);
            dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel() => Dismiss();

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;
    }

    /// <summary>A dialog with a title, a message or a view, an item list and up to two buttons, for the host to press.</summary>
    public class AlertDialog : Dialog
    {
        readonly Dictionary<int, Android.Widget.Button> buttons = new Dictionary<int, Android.Widget.Button>();

        public string Title { get; private set; }

        public string Message { get; private set; }

        public View View { get; private set; }

        public string[] Items { get; private set; }

        EventHandler<DialogClickEventArgs> itemHandler;

        public Android.Widget.Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var b) ? b : null;

        public IReadOnlyDictionary<int, Android.Widget.Button> Buttons => buttons;

        /// <summary>Picks an item of the list, which dismisses the dialog.</summary>
        public void PickItem(int which)
        {
            itemHandler?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }

            public Builder SetMessage(string message) { dialog.Message = message; return this; }

            public Builder SetView(View view) { dialog.View = view; return this; }

            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Items = items;
                dialog.itemHandler = handler;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);

            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Positive, text, (s, e) => listener?.OnClick(dialog, e.Which));

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);

            Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                var button = new Android.Widget.Button(context) { Text = text };
                button.Click += (s, e) =>
                {
                    handler?.Invoke(dialog, new DialogClickEventArgs((int)which));
                    dialog.Dismiss();
                };
                dialog.buttons[(int)which] = button;
                return this;
            }

            /// <summary>
            /// Each call returns the same dialog. Android's builder creates a new dialog on each
            /// create().
            /// </summary>
            public AlertDialog Create() => dialog;

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }
}
