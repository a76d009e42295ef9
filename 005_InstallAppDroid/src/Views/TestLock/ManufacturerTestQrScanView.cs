/*
 * Fragment that shows the FragmentQrScan layout, which QrScanView uses too.
 */
namespace InstallApp.Droid.Views.TestLock
{
    public class ManufacturerTestQrScanView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.FragmentQrScan;
    }
}
