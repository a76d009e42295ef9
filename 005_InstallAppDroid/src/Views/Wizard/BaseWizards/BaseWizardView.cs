/*
 * Abstract base for wizard step fragments; WizardView checks the current step against this type.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public abstract class BaseWizardView : BaseFragmentView
    {
    }
}
