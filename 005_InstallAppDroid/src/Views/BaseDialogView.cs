/*
 * An empty abstract base for dialog views; its protected constructor lets only subclasses create
 * it.
 */
namespace InstallApp.Droid.Views
{
    public abstract class BaseDialogView
    {
        protected BaseDialogView()
        {
        }
    }
}
