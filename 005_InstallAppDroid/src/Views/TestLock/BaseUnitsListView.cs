/*
 * Abstract base for unit list fragments that adds nothing to BaseFragmentView.
 */
namespace InstallApp.Droid.Views.TestLock
{
    public abstract class BaseUnitsListView : BaseFragmentView
    {
    }
}
