/*
 * Fragment that only supplies the layout used for adding a history comment.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace InstallApp.Droid.Views.JobAddresses.History
{
  public class AddCommentView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.JobAddresses_History_AddCommentView;
    }
}
