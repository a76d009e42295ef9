/*
 * Fragment that only supplies the layout for the after-DFU check screen.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace InstallApp.Droid.Views.JobAddresses
{
  public class AfterDFUCheckView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.JobAddresses_AfterDFUCheckView;
    }
}
