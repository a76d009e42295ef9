/*
 * Two fragment types that show the same TestLockDashboardView layout and add nothing else, so they
 * differ only in their type.
 */
namespace InstallApp.Droid.Views.TestLock
{
    public class ManufacturerTestDashboardView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.TestLockDashboardView;
    }

    public class TestLockDashboardView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.TestLockDashboardView;
    }
}
