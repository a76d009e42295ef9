/*
 * Unmount wizard host; the tag nameof(WizardView) lets MainView.ReplaceWizardFragment find it.
 */
namespace InstallApp.Droid.Views.Wizard.UnmountWizard
{
    public class UnmountWizardView : WizardView
    {
        public override string TransactionTag => nameof(WizardView);
    }
}
