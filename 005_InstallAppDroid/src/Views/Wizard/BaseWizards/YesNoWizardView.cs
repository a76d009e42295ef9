/*
 * Abstract wizard step with the yes/no layout; DFUMountWizardView replaces this layout with its
 * own.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public abstract class YesNoWizardView : BaseWizardView
    {
        protected override int LayoutId => Resource.Layout.YesNoWizardView;
    }
}
