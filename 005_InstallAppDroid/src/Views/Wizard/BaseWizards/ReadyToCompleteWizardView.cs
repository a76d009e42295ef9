/*
 * Abstract completion step that shows the CompleteMountWizardView layout in every wizard that uses
 * it.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public abstract class ReadyToCompleteWizardView : BaseWizardView
    {
        protected override int LayoutId => Resource.Layout.CompleteMountWizardView;
    }
}
