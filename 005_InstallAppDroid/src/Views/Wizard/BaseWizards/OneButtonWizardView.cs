/*
 * Abstract wizard step with the one-button layout, shared by four step types.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public abstract class OneButtonWizardView : BaseWizardView
    {
        protected override int LayoutId => Resource.Layout.OneButtonWizardView;
    }
}
