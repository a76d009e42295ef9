/*
 * Shows a list of groups with their entries as one flat Android list view, with a header row per
 * group followed by that group's entry rows. The adapter flattens the bound source into wrapper
 * items that mark each row as header or entry, and picks the group or item template from that
 * mark. After the normal MvvmCross binding, it posts a runnable that fills the job-address row or
 * header by hand. The list view reads the group template from its XML attributes and sends header
 * taps to GroupClick instead of the usual item command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using InstallApp.CoreNew.ViewModels.Jobs;
using MvvmCross.Binding.Droid.ResourceHelpers;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Platform.Core;
using InstallApp.Droid.Helpers;
using Resource = InstallApp.Droid.Resource;
using System.Windows.Input;
using InstallApp.Droid.Converters;
using System.Reflection;
using InstallApp.CoreNew.ValueConverters;

namespace InstallApp.Droid.Controls
{
    public class BindableGroupListAdapter : MvxAdapter
    {
        /// <summary>
        /// Wraps every row the base adapter holds; IsGroup decides the template and which click
        /// command the row gets.
        /// </summary>
        public class FlatItem
        {
            public bool IsGroup;
            public object Item;
        }

        /// <summary>
        /// The unflattened source as bound, kept so collection changes can be re-flattened and the
        /// old collection unsubscribed.
        /// </summary>
        private IEnumerable _itemsSource;
        private int groupTemplateId;

        public BindableGroupListAdapter(Context context)
            : base(context)
        {
        }

        public int GroupTemplateId
        {
            get { return groupTemplateId; }
            // Re-renders existing rows only when items are present, so a template change before
            // binding costs nothing.
            set
            {
                if (groupTemplateId == value)
                    return;

                groupTemplateId = value;
                if (ItemsSource != null) this.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Any change, whatever its kind, rebuilds the whole flattened list from the stored source
        /// rather than patching positions.
        /// </summary>
        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FlattenAndSetSource(_itemsSource);
        }

        /// <summary>
        /// For groups [G1 holding a and b, G2 empty] the base gets [header G1, a, b, header G2];
        /// ToList makes a fresh list each time, so the base always sees a new reference.
        /// </summary>
        private void FlattenAndSetSource(IEnumerable value)
        {
            var flat = value.Cast<object>().SelectMany(FlattenHierachy);
            base.SetItemsSource(flat.ToList());
        }


        protected override void SetItemsSource(IEnumerable value)
        {
            // Rebinding the same reference returns early, so the handler is never added twice.
            if (_itemsSource == value)
                return;

            // The old collection is unsubscribed before the new one is stored, otherwise changes
            // in it would keep re-flattening the new source.
            if (_itemsSource is INotifyCollectionChanged)
                (_itemsSource as INotifyCollectionChanged).CollectionChanged -= OnItemsSourceCollectionChanged;

            _itemsSource = value;

            if (_itemsSource is INotifyCollectionChanged)
                (_itemsSource as INotifyCollectionChanged).CollectionChanged += OnItemsSourceCollectionChanged;

            if (value != null)
            {
                FlattenAndSetSource(value);
            }
            else
            {
                base.SetItemsSource(null);
            }
        }

        /// <summary>
        /// A group that is not itself enumerable still gets a header row, just with no entries
        /// under it.
        /// </summary>
        private IEnumerable<object> FlattenHierachy(object group)
        {
            yield return new FlatItem { IsGroup = true, Item = group };

            var groupAsEnumerable = group as IEnumerable;
            if (groupAsEnumerable != null)
            {
                foreach (var entry in groupAsEnumerable)
                {
                    yield return new FlatItem { IsGroup = false, Item = entry };
                }
            }
        }

        /// <summary>
        /// Every row source must be a FlatItem or the cast throws; the incoming templateId is
        /// ignored and replaced by the group or item template.
        /// </summary>
        protected override View GetBindableView(View convertView, object source, ViewGroup parentView, int templateId)
        {
            var sourceWrapper = (FlatItem)source;

            if (sourceWrapper.IsGroup)
            {
                // The wrapped object, not the wrapper, goes to the base, so bindings in the
                // templates see the group or entry view model directly.
                return base.GetBindableView(convertView, sourceWrapper.Item, parentView, GroupTemplateId);
            }

            return base.GetBindableView(convertView, sourceWrapper.Item, parentView, ItemTemplateId);
        }

        /// <summary>
        /// The type checks match the unwrapped view model handed on by GetBindableView. The extra
        /// filling is posted to a Handler made on the current thread, so it runs after this bind
        /// has finished; each bind posts a new runnable.
        /// </summary>
        protected override void BindBindableView(object source, IMvxListItemView viewToUse)
        {
            base.BindBindableView(source, viewToUse);

            if (source is JobAddressListItemViewModel)
            {
                new Handler().Post(new CheckAddressRunnable((JobAddressListItemViewModel)source, viewToUse));
            }
            else if (source is JobAddressGroupViewModel)
            {
                new Handler().Post(new CheckHeaderRunnable((JobAddressGroupViewModel)source, viewToUse));
            }

        }

        /// <summary>
        /// Fills a job-address entry row from its view model, set up by value rather than through
        /// bindings.
        /// </summary>
        public class CheckAddressRunnable : Java.Lang.Object, Java.Lang.IRunnable
        {
            private JobAddressListItemViewModel source;
            private IMvxListItemView viewToUse;

            public CheckAddressRunnable(JobAddressListItemViewModel source, IMvxListItemView viewToUse)
            {
                this.source = source;
                this.viewToUse = viewToUse;
            }

            /// <summary>
            /// The entry template must contain every id looked up here, since each found view is
            /// used without a null check.
            /// </summary>
            public void Run()
            {
                var addressTextView = viewToUse.Content.FindViewById<TextView>(Resource.Id.jobAddressAddress);
                var bluetoothAddressTextView = viewToUse.Content.FindViewById<TextView>(Resource.Id.jobAddressBluetoothAddress);
                var startDateTextView = viewToUse.Content.FindViewById<TextView>(Resource.Id.jobAddressStartDate);
                var endDateTextView = viewToUse.Content.FindViewById<TextView>(Resource.Id.jobAddressEndDate);
                var boxView = viewToUse.Content.FindViewById<View>(Resource.Id.colorBox);
                var imageBox = viewToUse.Content.FindViewById<ImageView>(Resource.Id.statusImage);
                var detailsIcon = viewToUse.Content.FindViewById<View>(Resource.Id.detailsIcon);
                var callIcon = viewToUse.Content.FindViewById<View>(Resource.Id.callIcon);
                var moreToolsIcon = viewToUse.Content.FindViewById<View>(Resource.Id.moreToolsIcon);
                var notesIcon = viewToUse.Content.FindViewById<View>(Resource.Id.notesIcon);
                var detailsLayout = viewToUse.Content.FindViewById<View>(Resource.Id.detailsLayout);
                var callLayout = viewToUse.Content.FindViewById<View>(Resource.Id.callLayout);
                var toolsLayout = viewToUse.Content.FindViewById<View>(Resource.Id.moreToolsLayout);
                var notesLayout = viewToUse.Content.FindViewById<View>(Resource.Id.notesLayout);
                var callInfoTextView = viewToUse.Content.FindViewById<TextView>(Resource.Id.additionalinfo);
                var additionalToolsTextView = viewToUse.Content.FindViewById<TextView>(Resource.Id.moretoolsinfo);
                var descriptionTextView = viewToUse.Content.FindViewById<TextView>(Resource.Id.Notes);
                

                // The row is filled from its item on every bind, so a recycled view never keeps
                // another item's fields or an old status.
                {
                    addressTextView.Text = source.Address;
                    bluetoothAddressTextView.Text = source.BluetoothAddress;
                    startDateTextView.Text = source.StartDate;
                    endDateTextView.Text = source.EndDate;

                    callInfoTextView.Text = source.CallInfo;
                    additionalToolsTextView.Text = source.AdditionalTools;
                    descriptionTextView.Text = source.JobAddress.Description;

                    // The status converter's result is cast to a Drawable, so it must return one
                    // for the status.
                    boxView.SetBackgroundDrawable((Android.Graphics.Drawables.Drawable)new JobAddressToStatusConverter().Convert(source.JobAddress.Status, null, null, null));
                    var valueConverter = new JobAddressToImageConverter();
                    var imageName = valueConverter.Convert(source.JobAddress,null,null,null).ToString();
                    int image=0;
                    // Finds the drawable resource id by name through reflection over
                    // Resource.Drawable; only the field name is lowered, so only a lowercase image
                    // name can match. With no match, image stays 0 and the ImageView keeps
                    // whatever it already showed.
                    var images = typeof(Resource.Drawable).GetFields();
                    foreach (var temp in images)
                    {
                        if (temp.Name.ToLower().Equals(imageName))
                        {
                            image = ((int)temp.GetValue(null));
                        }
                    }
                    if(image!=0)
                        imageBox.SetImageResource(image);

                    // The details icon depends on HasAnyDetails, while the details layout opens
                    // only when ShowDetails is set.
                    detailsIcon.Visibility = source.HasAnyDetails ? ViewStates.Visible : ViewStates.Gone;
                    // A new listener is attached on each bind, so a recycled row always acts on
                    // its current item.
                    detailsIcon.SetOnClickListener(new DetailsClickListener(source));

                    callIcon.Visibility = source.HasToCall ? ViewStates.Visible : ViewStates.Gone;
                    moreToolsIcon.Visibility = source.HasAdditionalTools ? ViewStates.Visible : ViewStates.Gone;
                    notesIcon.Visibility = source.HasNotes ? ViewStates.Visible : ViewStates.Gone;

                    detailsLayout.Visibility = source.ShowDetails ? ViewStates.Visible : ViewStates.Gone;
                    callLayout.Visibility = source.HasToCall ? ViewStates.Visible : ViewStates.Gone;
                    toolsLayout.Visibility = source.HasAdditionalTools ? ViewStates.Visible : ViewStates.Gone;
                    notesLayout.Visibility = source.HasNotes ? ViewStates.Visible : ViewStates.Gone;
                }
            }

        }

        /// <summary>
        /// Fills a group header row with the street and its status colour.
        /// </summary>
        public class CheckHeaderRunnable : Java.Lang.Object, Java.Lang.IRunnable
        {
            private JobAddressGroupViewModel source;
            private IMvxListItemView viewToUse;

            public CheckHeaderRunnable(JobAddressGroupViewModel source, IMvxListItemView viewToUse)
            {
                this.source = source;
                this.viewToUse = viewToUse;
            }

            public void Run()
            {
                var streetTextView = viewToUse.Content.FindViewById<TextView>(Resource.Id.jobAddressStreet);
                var boxView = viewToUse.Content.FindViewById<View>(Resource.Id.groupBoxView);

                // Skips a null street and a street the header already shows, so the status box is
                // only redrawn when the street text changes.
                if (source.Street != null && !source.Street.Equals(streetTextView.Text))
                {
                    streetTextView.Text = source.Street;

                    boxView.SetBackgroundDrawable((Android.Graphics.Drawables.Drawable)new JobAddressToStatusConverter().Convert(source.Status, null, null, null));
                }
            }
        }

        /// <summary>
        /// Runs the item's ShowDetailsCommand with a null parameter when the details icon is
        /// tapped, with no CanExecute check.
        /// </summary>
        public class DetailsClickListener : Java.Lang.Object, View.IOnClickListener
        {
            private JobAddressListItemViewModel source;

            public DetailsClickListener(JobAddressListItemViewModel source)
            {
                this.source = source;
            }

            public void OnClick(View v)
            {
                source.ShowDetailsCommand.Execute(null);
            }
        }
    }

    /// <summary>
    /// The registered Java name lets layouts use this view by that name in XML.
    /// </summary>
    [Register("installapp.droid.controls.BindableGroupListView")]
    public class BindableGroupListView : MvxListView
    {
        /// <summary>
        /// XML inflation uses this constructor and gives the view a new grouped adapter.
        /// </summary>
        public BindableGroupListView(Context context, Android.Util.IAttributeSet attrs) : this(context, attrs, new BindableGroupListAdapter(context))
        {
        }

        public BindableGroupListView(Context context, Android.Util.IAttributeSet attrs, BindableGroupListAdapter adapter) : base(context, attrs, adapter)
        {
            // Reads the group template id from the same stylable group MvvmCross uses for its
            // list-view attributes.
            var headerTemplateId = MvxAttributeHelpers.ReadAttributeValue(context, attrs, MvxSingleton<IMvxAndroidBindingResource>.Instance.ListViewStylableGroupId, AndroidBindingResource.Instance.BindableListGroupItemTemplateId);
            adapter.GroupTemplateId = headerTemplateId;
        }

        public System.Windows.Input.ICommand GroupClick { get; set; }

        /// <summary>
        /// Raw items here are FlatItems; the command is run with the wrapped object, and header
        /// rows swap in GroupClick so a null GroupClick makes header taps do nothing.
        /// </summary>
        protected override void ExecuteCommandOnItem(ICommand command, int position)
        {
            var src = this.Adapter.GetRawItem(position);
            if (src == null)
                return;
            var srcFlat = (BindableGroupListAdapter.FlatItem)src;
            if (srcFlat.IsGroup)
            {
                command = GroupClick;
            }
            if (command == null)
                return;
            if (!command.CanExecute(srcFlat.Item))
                return;
            command.Execute(srcFlat.Item);
        }
    }
}
