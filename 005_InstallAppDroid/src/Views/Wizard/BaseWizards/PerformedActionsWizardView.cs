/*
 * Abstract wizard step that shows the performed-actions layout, reused by the maintain wizard.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public abstract class PerformedActionsWizardView : BaseWizardView
    {
        protected override int LayoutId => Resource.Layout.PerformedActionsWizardView;
    }
}
