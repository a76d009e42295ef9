/*
 * Fragment that shows the FragmentQrScan layout, shared with ManufacturerTestQrScanView.
 */
namespace InstallApp.Droid.Views.TestLock
{
    public class QrScanView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.FragmentQrScan;
    }
}
