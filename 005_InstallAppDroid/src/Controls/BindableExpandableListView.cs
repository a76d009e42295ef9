/*
 * Binds an expandable list to a two-level source. The view's constructor reads the group and child
 * template ids from its XML attributes and gives them to an adapter. The adapter keeps a snapshot
 * of the groups, listens for change events on the source and on each group, and rebuilds the whole
 * snapshot on any such change. Children are not cached; they are enumerated again on every call. A
 * row is reused only when it was built from the same template.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.ResourceHelpers;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Platform.Core;

namespace InstallApp.Droid.Controls
{
    /// <summary>
    /// Expandable list bound to a two-level source: each item of ItemsSource is a group, and the
    /// group enumerates its children. The group template comes from MvxGroupItemTemplate and the
    /// child template from MvxItemTemplate.
    /// </summary>
    [Register("installapp.droid.controls.BindableExpandableListView")]
    public class BindableExpandableListView : ExpandableListView
    {
        public BindableExpandableListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var bindingResource = MvxSingleton<IMvxAndroidBindingResource>.Instance;
            // The adapter must exist before its template ids are set, and it is handed to the list
            // only once configured. Subclasses override CreateAdapter to supply a different
            // adapter.
            Adapter = CreateAdapter(context, attrs);
            Adapter.GroupTemplateId = MvxAttributeHelpers.ReadAttributeValue(context, attrs, bindingResource.ExpandableListViewStylableGroupId, bindingResource.ExpandableListViewGroupItemTemplateId);
            Adapter.ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
            SetAdapter(Adapter);
        }

        public BindableExpandableListAdapter Adapter { get; }

        public IEnumerable ItemsSource
        {
            get => Adapter.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        protected virtual BindableExpandableListAdapter CreateAdapter(Context context, IAttributeSet attrs)
        {
            return new BindableExpandableListAdapter(context);
        }
    }

    /// <summary>
    /// Groups and children from a two-level source, each row inflated from its template and bound
    /// to its item. A change of the source or of a group's collection refreshes the list.
    /// </summary>
    public class BindableExpandableListAdapter : BaseExpandableListAdapter
    {
        private IEnumerable _itemsSource;
        private List<object> _groups = new List<object>();

        public BindableExpandableListAdapter(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int GroupTemplateId { get; set; }

        public int ItemTemplateId { get; set; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                // Unhook reads the old source and the old group snapshot, so it must run before
                // either is replaced. Otherwise handlers stay attached to collections that are no
                // longer shown.
                Unhook();
                _itemsSource = value;
                // A null source gives an empty group list, so GroupCount is 0.
                _groups = _itemsSource?.Cast<object>().ToList() ?? new List<object>();
                if (_itemsSource is INotifyCollectionChanged source)
                    source.CollectionChanged += OnCollectionChanged;
                // Only groups that raise change events are watched. Each group that implements
                // INotifyCollectionChanged at this moment is subscribed.
                foreach (var group in _groups.OfType<INotifyCollectionChanged>())
                    group.CollectionChanged += OnCollectionChanged;
                NotifyDataSetChanged();
            }
        }

        private void Unhook()
        {
            if (_itemsSource is INotifyCollectionChanged source)
                source.CollectionChanged -= OnCollectionChanged;
            foreach (var group in _groups.OfType<INotifyCollectionChanged>())
                group.CollectionChanged -= OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Assigning the same source again unhooks everything, takes a new snapshot and hooks
            // again. A group added to the source is therefore subscribed, and a removed one
            // unsubscribed.
            ItemsSource = _itemsSource;
        }

        /// <summary>
        /// Counts come from the snapshot, so a change that raises no event is not seen until
        /// ItemsSource is set again.
        /// </summary>
        public override int GroupCount => _groups.Count;

        public object GetRawGroup(int groupPosition) => _groups[groupPosition];

        public object GetRawChild(int groupPosition, int childPosition) => Children(groupPosition)[childPosition];

        /// <summary>
        /// A group that is not IEnumerable yields an empty list, so it has zero children.
        /// </summary>
        private List<object> Children(int groupPosition) => (_groups[groupPosition] as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();

        public override int GetChildrenCount(int groupPosition) => Children(groupPosition).Count;

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var group = GetRawGroup(groupPosition);
            return GetBindableView(convertView, group, GetGroupTemplateId(group));
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var child = GetRawChild(groupPosition, childPosition);
            return GetBindableView(convertView, child, GetChildTemplateId(child));
        }

        /// <summary>
        /// Override these hooks to choose a layout per item; by default they return the ids read
        /// from the attributes.
        /// </summary>
        protected virtual int GetGroupTemplateId(object group) => GroupTemplateId;

        protected virtual int GetChildTemplateId(object child) => ItemTemplateId;

        /// <summary>
        /// A recycled row is rebound when it was made from the same template; otherwise a new row
        /// is inflated.
        /// </summary>
        protected virtual View GetBindableView(View convertView, object source, int templateId)
        {
            // Example: groups use template A and children template B. A row built from A that is
            // passed to GetChildView fails the check, and a new row is inflated from B.
            if (convertView is MvxListItemView row && row.TemplateId == templateId)
            {
                row.DataContext = source;
                return row;
            }

            return new MvxListItemView(Context, null, source, templateId);
        }
    }
}
