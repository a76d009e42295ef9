/*
 * Unit list fragment that shows the TestLockAndQRListView layout and nothing more.
 */
namespace InstallApp.Droid.Views.TestLock
{
    public class TestLockAndQRListView : BaseUnitsListView
    {
        protected override int LayoutId => Resource.Layout.TestLockAndQRListView;
    }
}
