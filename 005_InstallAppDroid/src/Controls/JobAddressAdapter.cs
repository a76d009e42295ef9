/*
 * Adapts a list of flattened group and entry wrappers to list rows by hand, without MvvmCross
 * bindings. Each row inflates either the street header layout or the entry layout by its view type
 * and then writes the address text into it. Reported view types keep recycled views matched to the
 * layout they were inflated with.
 */
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Android.Content;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels.Jobs;
using InstallApp.CoreNew.ValueConverters;
using InstallApp.Droid.Converters;

namespace InstallApp.Droid.Controls
{
    class JobAddressAdapter : ArrayAdapter<BindableGroupListAdapter.FlatItem>
    {
        /// <summary>
        /// Passes resource id 0 because GetView inflates its own layouts instead of using
        /// ArrayAdapter's default.
        /// </summary>
        public JobAddressAdapter(Context context, List<BindableGroupListAdapter.FlatItem> objects) : base(context, 0, objects)
        {
        }

        /// <summary>
        /// Two types so the list only hands back a recycled view of the same kind, which matters
        /// because a view is inflated only when convertView is null.
        /// </summary>
        public override int ViewTypeCount
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Header rows are type 1 and entries type 0.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (!GetItem(position).IsGroup)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                if (GetItemViewType(position) == 1)
                {
                    // Inflated with no parent, so the layout's root layout parameters are not
                    // applied against the list.
                    convertView = LayoutInflater.From(Context).Inflate(Resource.Layout.cell_joblist_itementry_street, null);
                }
                else
                    convertView = LayoutInflater.From(Context).Inflate(Resource.Layout.cell_joblist_itementry, null);
            }
            
                // The row's wrapped item is cast to a job-address list item view model before its
                // address is written.
                JobAddressListItemViewModel item = (JobAddressListItemViewModel)GetItem(position).Item;

                var addressTextView = convertView.FindViewById<TextView>(Resource.Id.jobAddressAddress);

                addressTextView.Text = item.Address;
            
            return convertView;
        }
    }
}
