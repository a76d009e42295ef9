/*
 * Defines an expandable list view for Android layouts that swaps in a TalvatroSettingsListAdapter
 * in place of the base class's own adapter.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;

using MvvmCross.Binding.Droid.BindingContext;

namespace InstallApp.Droid.Controls
{

    [Register("installapp.droid.controls.TalvatroSettingsListView")]
    public class TalvatroSettingsListView : BindableExpandableListView
    {
        public TalvatroSettingsListView(Context context, IAttributeSet attrs)
                : base(context, attrs)
        {
        }

        protected override BindableExpandableListAdapter CreateAdapter(Context context, IAttributeSet attrs)
        {
            // The layout attributes in attrs are not passed on; the adapter gets only the context.
            return new TalvatroSettingsListAdapter(context);
        }
    }
}
