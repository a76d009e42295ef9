/*
 * Fragment that only supplies the layout for the additional tools history screen.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace InstallApp.Droid.Views.JobAddresses.History
{
  public class AdditionalToolsHistoryView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.JobAddresses_History_AdditionalToolsHistoryView;
    }
}
