/*
 * Mount wizard host; the tag nameof(WizardView) lets MainView.ReplaceWizardFragment find it.
 */
namespace InstallApp.Droid.Views.Wizard.MountWizard
{
    public class MountWizardView : WizardView
    {
        public override string TransactionTag => nameof(WizardView);
    }
}
