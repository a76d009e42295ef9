/*
 * Unit list fragment that shows the TestLockListView layout and nothing more.
 */
namespace InstallApp.Droid.Views.TestLock
{
    public class TestLockListView : BaseUnitsListView
    {
        protected override int LayoutId => Resource.Layout.TestLockListView;
    }
}
