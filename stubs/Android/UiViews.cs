// Stand-in for the Android view system: views keeping their state and raising their events, view groups, the
// layout inflater building views from the app's layout files (Resources/layout/*.xml next to the program),
// menus read from Resources/menu, input method and drawables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
        /// <summary>The raw value of an attribute by local name ("id", "text", "MvxBind"...), or null.</summary>
        string GetAttributeValue(string namespaceUri, string name);
    }

    /// <summary>The attributes of one element of a layout file.</summary>
    public sealed class XmlAttributeSet : IAttributeSet
    {
        readonly Dictionary<string, string> values;

        public XmlAttributeSet(XElement element)
        {
            values = element.Attributes().Where(a => !a.IsNamespaceDeclaration).GroupBy(a => a.Name.LocalName).ToDictionary(g => g.Key, g => g.First().Value);
        }

        public string GetAttributeValue(string namespaceUri, string name) => values.TryGetValue(name, out var v) ? v : null;
    }

    /// <summary>The app's generated resource class (Resource.Layout, Resource.Id ...), found by reflection, and its files.</summary>
    public static class AppResources
    {
        static Type resource;

        public static Type ResourceClass => resource ?? (resource = AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.IsDynamic && a.GetName().Name != "Mono.Android")
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
            .FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null));

        /// <summary>The Resources folder copied next to the program.</summary>
        public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string Name(string kind, int id) => ResourceClass?.GetNestedType(kind)?.GetFields()
            .FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id)?.Name;

        public static int Id(string kind, string name)
        {
            var field = ResourceClass?.GetNestedType(kind)?.GetField(name);
            return field != null && field.IsLiteral ? (int)field.GetRawConstantValue() : 0;
        }

        /// <summary>"@+id/x", "@string/y" ... to the id, or 0.</summary>
        public static int Reference(string value)
        {
            if (value == null || !value.StartsWith("@"))
                return 0;
            var parts = value.TrimStart('@', '+').Split('/');
            return parts.Length == 2 ? Id(char.ToUpperInvariant(parts[0][0]) + parts[0].Substring(1), parts[1]) : 0;
        }

        public static XElement Load(string folder, int id)
        {
            var name = Name(char.ToUpperInvariant(folder[0]) + folder.Substring(1), id) ?? throw new InvalidOperationException($"no {folder} resource {id}");
            return XDocument.Load(Path.Combine(Folder, folder, name + ".xml")).Root;
        }

        public static string GetString(int id)
        {
            var name = Name("String", id);
            var text = XDocument.Load(Path.Combine(Folder, "values", "strings.xml")).Root.Elements("string").First(e => (string)e.Attribute("name") == name).Value;
            return text.Replace("\\'", "'").Replace("\\\"", "\"");
        }

        /// <summary>Literal text, or the text of an @string reference.</summary>
        public static string Text(string value) => value != null && value.StartsWith("@string/") ? GetString(Reference(value)) : value;
    }
}

namespace Android.Graphics
{
    /// <summary>
    /// Stand-in for the renderer's bitmaps on SkiaSharp: an image is decoded from its file, scaled with filtering
    /// as asked and compressed to JPEG or PNG at the given quality.
    /// </summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        readonly SkiaSharp.SKBitmap pixels;

        internal Bitmap(SkiaSharp.SKBitmap pixels)
        {
            this.pixels = pixels;
        }

        public int Width => pixels.Width;

        public int Height => pixels.Height;

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap(src.pixels.Resize(new SkiaSharp.SKImageInfo(dstWidth, dstHeight), filter ? new SkiaSharp.SKSamplingOptions(SkiaSharp.SKFilterMode.Linear, SkiaSharp.SKMipmapMode.Linear) : SkiaSharp.SKSamplingOptions.Default));

        public System.Threading.Tasks.Task<bool> CompressAsync(CompressFormat format, int quality, System.IO.Stream stream) =>
            System.Threading.Tasks.Task.FromResult(pixels.Encode(stream, format == CompressFormat.Png ? SkiaSharp.SKEncodedImageFormat.Png : SkiaSharp.SKEncodedImageFormat.Jpeg, quality));

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                pixels.Dispose();
        }

        public enum CompressFormat
        {
            Jpeg = 0,
            Png = 1,
        }
    }

    public static class BitmapFactory
    {
        /// <summary>The decoded image, or null where the file holds no image it can read (as Android gives).</summary>
        public static async System.Threading.Tasks.Task<Bitmap> DecodeFileAsync(string pathName)
        {
            // Android's decodeFile gives null for a file it cannot open. Here a missing or
            // unreadable file throws from the read instead.
            var pixels = SkiaSharp.SKBitmap.Decode(await File.ReadAllBytesAsync(pathName));
            return pixels == null ? null : new Bitmap(pixels);
        }
    }

    public struct Color
    {
        public Color(int argb)
        {
            Argb = argb;
        }

        public int Argb { get; }

        /// <summary>
        /// Android accepts only #RRGGBB, #AARRGGBB or a colour name and throws on anything else.
        /// This stub takes no names and pads any shorter hex with F on the left, so #RRGGBB gets
        /// alpha FF.
        /// </summary>
        public static Color ParseColor(string text) => new Color(unchecked((int)Convert.ToUInt32(text.TrimStart('#').PadLeft(8, 'F'), 16)));

        public override string ToString() => $"#{Argb:X8}";
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>The resource the drawable was read from, 0 if made in code.</summary>
        public int ResourceId { get; set; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Android.Graphics.Color color)
        {
            Color = color;
        }

        public Android.Graphics.Color Color { get; }

        public override string ToString() => Color.ToString();
    }
}

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
    }

    public enum SoftInput
    {
        AdjustPan = 32,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action)
        {
            Action = action;
        }

        public MotionEventActions Action { get; }
    }

    public partial class View : Android.OS.IBinder
    {
        readonly List<IOnTouchListener> touchListeners = new List<IOnTouchListener>();
        EventHandler clickListener;
        ViewStates visibility;
        bool enabled = true;

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : this(Android.App.Application.Context)
        {
        }

        public int Id { get; set; }

        public ViewGroup Parent { get; internal set; }

        public object Tag { get; set; }

        public virtual ViewStates Visibility { get => visibility; set => visibility = value; }

        public virtual bool Enabled { get => enabled; set => enabled = value; }

        public float Alpha { get; set; } = 1;

        public Drawable Background { get; set; }

        public Android.OS.IBinder WindowToken => this;

        public bool IsFocused => Context is Android.App.Activity a && a.CurrentFocus == this;

        /// <summary>Shown and every parent shown.</summary>
        public bool IsShown => Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown);

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public void SetBackgroundDrawable(Drawable drawable) => Background = drawable;

        public void SetBackgroundResource(int resId) => Background = new Drawable { ResourceId = resId };

        /// <summary>A view keeps one listener: a new one replaces the last.</summary>
        public void SetOnClickListener(IOnClickListener listener)
        {
            Click -= clickListener;
            clickListener = listener == null ? null : (s, e) => listener.OnClick(this);
            Click += clickListener;
        }

        /// <summary>
        /// Android keeps a single touch listener and a new one replaces the last; this stub adds
        /// each one to a list, so every listener set stays and is called.
        /// </summary>
        public void SetOnTouchListener(IOnTouchListener listener) => touchListeners.Add(listener);

        public bool Post(Action action) => new Android.OS.Handler().Post(action);

        public bool RequestFocus()
        {
            // Android returns false when the view cannot take focus. This stub always returns
            // true, and it moves focus only when the context is an activity.
            if (Context is Android.App.Activity activity)
                activity.CurrentFocus = this;
            return true;
        }

        /// <summary>A tap: touch listeners first, then focus and the click, if enabled.</summary>
        public virtual bool PerformClick()
        {
            // Android's performClick only calls the click listener. This stub first sends a Down
            // event to each touch listener and ignores what they return, does nothing further when
            // disabled, and moves focus to the view before the click.
            foreach (var l in touchListeners.ToArray())
                l.OnTouch(this, new MotionEvent(MotionEventActions.Down));
            if (!Enabled)
                return false;
            RequestFocus();
            OnClick();
            var click = Click;
            click?.Invoke(this, EventArgs.Empty);
            return click != null;
        }

        protected virtual void OnClick()
        {
        }

        public bool PerformLongClick()
        {
            var e = new LongClickEventArgs(false);
            LongClick?.Invoke(this, e);
            return e.Handled;
        }

        public View FindViewById(int id) => id == 0 ? null : FindView(v => v.Id == id);

        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        /// <summary>Depth first over this view and its descendants.</summary>
        public virtual View FindView(Func<View, bool> match) => match(this) ? this : null;

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public sealed class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public virtual void AddView(View child)
        {
            // Android throws when the child already has a parent. This stub silently takes the
            // child away from its old parent and adds it here.
            child.Parent?.RemoveView(child);
            children.Add(child);
            child.Parent = this;
        }

        public virtual void RemoveView(View child)
        {
            if (children.Remove(child))
                child.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var c in children.ToArray())
                RemoveView(c);
        }

        public override View FindView(Func<View, bool> match) => base.FindView(match) ?? children.ToArray().Select(c => c.FindView(match)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
        }
    }

    public partial class Window
    {
        public WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
    }

    /// <summary>Builds views from the app's layout files; a factory (set by a binding layer) sees each view made.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static Dictionary<string, Type> viewTypes;

        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        /// <summary>Called for each view built, with its attributes.</summary>
        public Action<View, IAttributeSet> ViewCreated { get; set; }

        /// <summary>
        /// Android hands back the context's own inflater service. This stub makes a new inflater on
        /// every call, so a ViewCreated set on one inflater is not seen by the next one.
        /// </summary>
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public static LayoutInflater FromContext(Context context) => From(context);

        public LayoutInflater CloneInContext(Context context) => new LayoutInflater(context) { ViewCreated = ViewCreated };

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(AppResources.Load("layout", resource));
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        View Build(XElement element)
        {
            var attrs = new XmlAttributeSet(element);
            var type = ViewType(element.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, Context, attrs);
            Apply(view, attrs);
            ViewCreated?.Invoke(view, attrs);
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Build(child));
            return view;
        }

        static void Apply(View view, IAttributeSet attrs)
        {
            string a(string n) => attrs.GetAttributeValue(null, n);
            // A tag with no id attribute gives 0 here, whereas Android leaves such a view at
            // NO_ID, which is -1.
            view.Id = AppResources.Reference(a("id"));
            if (a("visibility") is string vis)
                view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), vis, true);
            if (view is Android.Widget.TextView text)
            {
                if (a("text") != null)
                    text.Text = AppResources.Text(a("text"));
                text.Hint = AppResources.Text(a("hint"));
                text.InputType = a("inputType");
            }
            if (view is Android.Widget.ImageView image && a("src") != null)
                image.SetImageResource(AppResources.Reference(a("src")));
        }

        /// <summary>A layout tag to its view type: a full .NET name, a [Register] Java name or a short widget name.</summary>
        static Type ViewType(string tag)
        {
            if (viewTypes == null)
            {
                var map = new Dictionary<string, Type>();
                foreach (var t in AppDomain.CurrentDomain.GetAssemblies().Where(x => !x.IsDynamic)
                    .SelectMany(x => { try { return x.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    map[t.FullName] = t;
                    if (t.GetCustomAttribute<Android.Runtime.RegisterAttribute>() is Android.Runtime.RegisterAttribute r)
                        map[r.Name.Replace('/', '.')] = t;
                    if (t.Namespace == "Android.Widget" || t.Namespace == "Android.Views" || t.Namespace == "Android.Webkit" || t.Namespace == "MvvmCross.Binding.Droid.Views")
                        map[t.Name] = t;
                }
                viewTypes = map;
            }
            return viewTypes.TryGetValue(tag, out var type) ? type : throw new InvalidOperationException($"no view type for <{tag}>");
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }

        string TitleFormatted { get; }

        bool IsVisible { get; }

        View ActionView { get; }

        IMenuItem SetTitle(Java.Lang.ICharSequence title);

        IMenuItem SetVisible(bool visible);
    }

    public static class IMenuItemExtensions
    {
        public static IMenuItem SetTitle(this IMenuItem item, string title) => item.SetTitle(new Java.Lang.String(title));
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);

        IReadOnlyList<IMenuItem> Items { get; }
    }

    public sealed class Menu : IMenu
    {
        readonly List<IMenuItem> items = new List<IMenuItem>();

        public IReadOnlyList<IMenuItem> Items => items;

        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);

        internal void Add(IMenuItem item) => items.Add(item);
    }

    sealed class MenuItem : IMenuItem
    {
        public int ItemId { get; set; }

        public string TitleFormatted { get; private set; }

        public bool IsVisible { get; private set; } = true;

        public View ActionView { get; set; }

        public IMenuItem SetTitle(Java.Lang.ICharSequence title)
        {
            TitleFormatted = title?.ToString();
            return this;
        }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        /// <summary>Adds the items of Resources/menu/x.xml; an actionViewClass becomes the item's action view.</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            // Only top-level item elements are read. Android also builds group elements and
            // submenus, which this stub skips.
            foreach (var e in AppResources.Load("menu", menuRes).Elements("item"))
            {
                var attrs = new XmlAttributeSet(e);
                var item = new MenuItem { ItemId = AppResources.Reference(attrs.GetAttributeValue(null, "id")) };
                item.SetTitle(new Java.Lang.String(AppResources.Text(attrs.GetAttributeValue(null, "title"))));
                // Android instantiates whatever class actionViewClass names. This stub only
                // recognises SearchView, and any other class leaves the item with no action view.
                if (attrs.GetAttributeValue(null, "actionViewClass") == "android.widget.SearchView")
                    item.ActionView = new Android.Widget.SearchView(context);
                ((Menu)menu).Add(item);
            }
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
        NotAlways = 2,
    }

    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2,
    }

    public enum ImeAction
    {
        Unspecified = 0,
        Go = 2,
        Done = 6,
    }

    /// <summary>The soft keyboard: whether it is up, and for which view.</summary>
    public sealed class InputMethodManager : Java.Lang.Object
    {
        public static InputMethodManager Instance { get; } = new InputMethodManager();

        public View KeyboardFor { get; private set; }

        /// <summary>
        /// The window token and flags are ignored. Any keyboard that is showing gets hidden,
        /// whereas Android only hides it when the token matches the window that holds the keyboard.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            var shown = KeyboardFor != null;
            KeyboardFor = null;
            return shown;
        }

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            KeyboardFor = view;
            return true;
        }

        /// <summary>
        /// The body is empty, so the keyboard state never changes. On Android this call shows or
        /// hides the keyboard.
        /// </summary>
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
        }
    }
}
