/*
 * Abstract wizard step that shows the configure-lock layout, reused by the mount wizard.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public abstract class ConfigureLockWizardView : BaseWizardView
    {
        protected override int LayoutId => Resource.Layout.ConfigureLockWizardView;
    }
}
