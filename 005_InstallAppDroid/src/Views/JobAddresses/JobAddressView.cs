/*
 * Fragment that only supplies the layout for a single job address screen.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using InstallApp.CoreNew.ViewModels;

namespace InstallApp.Droid.Views.JobAddresses
{
  public class JobAddressView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.JobAddresses_JobAddressView;
    }
}
