/*
 * Abstract wizard step with the additional-tools layout, reused by the mount, maintain and unmount
 * steps.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public abstract class AdditionalToolsWizardView : BaseWizardView
    {
        protected override int LayoutId => Resource.Layout.AdditionalToolsWizardView;
    }
}
