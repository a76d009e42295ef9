/*
 * Fragment that only supplies the layout for editing the comment on used tool bundles.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace InstallApp.Droid.Views.JobAddresses.History
{
  public class EditUsedToolBundlesCommentView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.JobAddresses_History_EditUsedToolBundlesCommentView;
    }
}
