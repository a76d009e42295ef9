/*
 * Fragment that only supplies the layout for editing a performed action.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace InstallApp.Droid.Views.JobAddresses.History
{
  public class EditPerformedActionView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.JobAddresses_History_EditPerformedActionView;
    }
}
