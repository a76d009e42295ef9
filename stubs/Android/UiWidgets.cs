// Stand-in for the Android widgets, web view and text helpers: each keeps its state and raises its events when
// the host (a console or a test) types, taps, checks or picks an item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public sealed class LinkMovementMethod : IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs)
        {
        }

        public TextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual string Text
        {
            get => text;
            set
            {
                value = value ?? "";
                if (value == text)
                    return;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs(value));
            }
        }

        /// <summary>The text as a char sequence (such as Html.FromHtml gives); the view shows it as read.</summary>
        public Java.Lang.ICharSequence TextFormatted
        {
            // The getter gives the text as a plain string, so spans such as links or bold from
            // Html.FromHtml are lost, and the setter keeps only ToString; Android's TextView keeps
            // the spans.
            get => new Java.Lang.String(Text);
            set => Text = value?.ToString();
        }

        public string Hint { get; set; }

        public string InputType { get; set; }

        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>
        /// The buffer type is ignored in this stub; Android stores the text as a normal, spannable
        /// or editable buffer according to it.
        /// </summary>
        public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();

        /// <summary>The keyboard's action key (Done, Go ...).</summary>
        public bool OnEditorAction(ImeAction action)
        {
            var e = new EditorActionEventArgs(action);
            EditorAction?.Invoke(this, e);
            return e.Handled;
        }

        public enum BufferType
        {
            Normal = 0,
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(ImeAction actionId)
            {
                ActionId = actionId;
            }

            public ImeAction ActionId { get; }

            public bool Handled { get; set; } = true;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs)
        {
        }

        public EditText(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int SelectionStart { get; private set; }

        public int SelectionEnd { get; private set; }

        public void SetSelection(int index) => SetSelection(index, index);

        public void SetSelection(int start, int stop)
        {
            // There is no range check in this stub: a start or stop outside the text is stored as
            // given, where Android's EditText throws IndexOutOfBoundsException.
            SelectionStart = start;
            SelectionEnd = stop;
        }

        public void SelectAll() => SetSelection(0, Text.Length);
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class CompoundButton : Button
    {
        bool isChecked;

        public CompoundButton(Context context) : base(context)
        {
        }

        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (value == isChecked)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        protected override void OnClick() => Checked = !Checked;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }

        /// <summary>What the image shows: a drawable's name or a file path.</summary>
        public string Source { get; protected set; }

        public void SetImageResource(int resId)
        {
            Drawable = new Android.Graphics.Drawables.Drawable { ResourceId = resId };
            Source = AppResources.Name("Drawable", resId);
        }

        public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
            Drawable = drawable;
            Source = drawable?.ToString();
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int Max { get; set; } = 100;

        /// <summary>
        /// Any value is kept in this stub, where Android's ProgressBar clamps the progress into its
        /// range up to Max; only SeekBar below clamps.
        /// </summary>
        public virtual int Progress { get; set; }
    }

    public class SeekBar : ProgressBar
    {
        int progress;

        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override int Progress
        {
            get => progress;
            set
            {
                value = Math.Max(0, Math.Min(Max, value));
                if (value == progress)
                    return;
                progress = value;
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(value));
            }
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(int progress)
            {
                Progress = progress;
            }

            public int Progress { get; }
        }
    }

    public interface IListAdapter
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        View GetView(int position, View convertView, ViewGroup parent);

        event EventHandler DataSetChanged;
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public virtual long GetItemId(int position) => position;

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual int GetItemViewType(int position) => 0;

        public virtual int ViewTypeCount => 1;

        public event EventHandler DataSetChanged;

        public void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    public abstract class ArrayAdapterBase : BaseAdapter
    {
        public override Java.Lang.Object GetItem(int position) => ItemAt(position) as Java.Lang.Object;

        protected abstract object ItemAt(int position);
    }

    public class ArrayAdapter<T> : ArrayAdapterBase
    {
        readonly IList<T> objects;

        /// <summary>
        /// textViewResourceId is ignored in this stub: each row is a new TextView showing the
        /// item's ToString, where Android inflates that layout for the row.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            Context = context;
            this.objects = objects;
        }

        public Context Context { get; }

        public override int Count => objects.Count;

        public new T GetItem(int position) => objects[position];

        public override View GetView(int position, View convertView, ViewGroup parent) => new TextView(Context) { Text = objects[position]?.ToString() };

        protected override object ItemAt(int position) => objects[position];
    }

    /// <summary>A list: it shows one child per adapter row and raises ItemClick when the host picks a row.</summary>
    public class AdapterView : ViewGroup
    {
        IListAdapter adapter;

        public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public virtual IListAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                    adapter.DataSetChanged -= OnDataSetChanged;
                adapter = value;
                if (adapter != null)
                    adapter.DataSetChanged += OnDataSetChanged;
                OnDataSetChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        /// <summary>Rebuilds the rows from the adapter.</summary>
        protected virtual void OnDataSetChanged(object sender, EventArgs e)
        {
            // Every row becomes a child at once in this stub, while Android's list views create
            // views only for the rows on screen.
            var old = Enumerable.Range(0, ChildCount).Select(GetChildAt).ToList();
            RemoveAllViews();
            if (adapter == null)
                return;
            for (var i = 0; i < adapter.Count; i++)
                AddView(adapter.GetView(i, i < old.Count ? old[i] : null, this));
        }

        public bool PerformItemClick(View view, int position, long id)
        {
            var handler = ItemClick;
            handler?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return handler != null;
        }

        public bool PerformItemLongClick(int position)
        {
            var handler = ItemLongClick;
            handler?.Invoke(this, new ItemLongClickEventArgs(this, GetChildAt(position), position, position));
            return handler != null;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }

            public bool Handled { get; set; } = true;
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class GridView : AdapterView
    {
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class Spinner : AdapterView
    {
        /// <summary>
        /// -1 means no selection; in this stub setting an adapter selects nothing, where Android's
        /// Spinner selects the first row and reports it.
        /// </summary>
        int selected = -1;

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int SelectedItemPosition => selected;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public void SetSelection(int position)
        {
            if (position == selected)
                return;
            selected = position;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, position));
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }
    }

    /// <summary>An edit field with a suggestion list below it: picking a suggestion raises ItemClick.</summary>
    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IListAdapter Adapter { get; set; }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public void PerformCompletion(int position)
        {
            // In this stub picking a suggestion only raises ItemClick, with no parent or view and
            // the position as id; Android's AutoCompleteTextView also replaces the field's text
            // with the chosen item.
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, null, position, position));
        }
    }

    public interface IExpandableListAdapter
    {
        int GroupCount { get; }

        int GetChildrenCount(int groupPosition);

        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        event EventHandler DataSetChanged;
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        public abstract int GroupCount { get; }

        public abstract int GetChildrenCount(int groupPosition);

        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        public event EventHandler DataSetChanged;

        public void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Groups with their children as the rows of an adapter view (as on the phone), every group shown expanded.</summary>
    public class ExpandableListView : AdapterView
    {
        IExpandableListAdapter adapter;

        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetAdapter(IExpandableListAdapter value)
        {
            if (adapter != null)
                adapter.DataSetChanged -= Rebuild;
            adapter = value;
            adapter.DataSetChanged += Rebuild;
            Rebuild(this, EventArgs.Empty);
        }

        public IExpandableListAdapter ExpandableListAdapter => adapter;

        void Rebuild(object sender, EventArgs e)
        {
            RemoveAllViews();
            for (var g = 0; g < adapter.GroupCount; g++)
            {
                AddView(adapter.GetGroupView(g, true, null, this));
                var n = adapter.GetChildrenCount(g);
                for (var c = 0; c < n; c++)
                    AddView(adapter.GetChildView(g, c, c == n - 1, null, this));
            }
        }
    }

    public class SearchView : View
    {
        string query = "";

        public SearchView(Context context) : base(context)
        {
        }

        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Query => query;

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        /// <summary>
        /// submit is ignored in this stub: no query-submit event follows, as Android gives when
        /// submit is true.
        /// </summary>
        public void SetQuery(string text, bool submit)
        {
            query = text ?? "";
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(query));
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(string newText)
            {
                NewText = newText;
            }

            public string NewText { get; }

            public bool Handled { get; set; } = true;
        }
    }

    public partial class PopupWindow
    {
        /// <summary>
        /// width and height are ignored in this stub; Android's PopupWindow sizes itself by them.
        /// </summary>
        public PopupWindow(View contentView, int width, int height)
        {
            ContentView = contentView;
        }

        public View ContentView { get; }

        public bool Focusable { get; set; }

        public event EventHandler DismissEvent;

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            Android.App.AndroidHost.Hidden(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    public sealed class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(Context context, string text)
        {
            this.text = text;
            View = new TextView(context) { Text = text };
        }

        public View View { get; set; }

        /// <summary>
        /// duration is ignored in this stub: Show only hands the text to the host, where Android
        /// shows the toast for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text);

        public void Show() => Android.App.AndroidHost.AddToast(text);
    }
}

namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        /// <summary>
        /// Stored only: this stub runs no page script whatever the value.
        /// </summary>
        public bool JavaScriptEnabled { get; set; }

        /// <summary>
        /// Stored only in this stub: the view's requests never send it, where Android's WebView
        /// sends it as the User-Agent header, and it starts as null rather than the device's
        /// default string.
        /// </summary>
        public string UserAgentString { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebChromeClient : Java.Lang.Object
    {
    }

    public sealed class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();

        /// <summary>
        /// Empty body in this stub: no cookies are removed, while Android's CookieManager clears
        /// every cookie.
        /// </summary>
        public void RemoveAllCookie()
        {
        }
    }

    /// <summary>
    /// No page is rendered: the view GETs the URL it loads and keeps the address and the answer's status; a redirect
    /// goes through Navigate, as a link the host follows does.
    /// </summary>
    public class WebView : View
    {
        static readonly System.Net.Http.HttpClient Http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false });
        WebViewClient client;

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        /// <summary>The status of the loaded page ("200 OK"), or why it could not be loaded; null while loading.</summary>
        public string Status { get; private set; }

        public void SetWebViewClient(WebViewClient value) => client = value;

        /// <summary>
        /// The chrome client is ignored in this stub, so no progress, title or console callbacks
        /// reach it.
        /// </summary>
        public void SetWebChromeClient(WebChromeClient value)
        {
        }

        public void LoadUrl(string url)
        {
            Url = url;
            Status = null;
            Load(url);
        }

        /// <summary>The page goes to another URL: the client may take it over.</summary>
        public void Navigate(string url)
        {
            if (client == null || !client.ShouldOverrideUrlLoading(this, url))
                LoadUrl(url);
        }

        /// <summary>Its answer comes back on the UI thread, unless another URL is loading by then.</summary>
        async void Load(string url)
        {
            string status;
            Uri redirect = null;
            try
            {
                using (var answer = await Http.GetAsync(url).ConfigureAwait(false))
                {
                    status = (int)answer.StatusCode + " " + answer.ReasonPhrase;
                    if ((int)answer.StatusCode / 100 == 3 && answer.Headers.Location != null)
                        redirect = new Uri(new Uri(url), answer.Headers.Location);
                }
            }
            catch (Exception e)
            {
                status = "not loaded: " + e.Message;
            }
            Post(() =>
            {
                if (Url != url)
                    return;
                Status = status;
                if (redirect != null)
                    Navigate(redirect.AbsoluteUri);
            });
        }
    }
}
