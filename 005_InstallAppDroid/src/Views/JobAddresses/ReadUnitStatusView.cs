/*
 * Fragment that only supplies the layout for reading a unit's status.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace InstallApp.Droid.Views.JobAddresses
{
  public class ReadUnitStatusView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.JobAddresses_ReadUnitStatusView;
    }
}
