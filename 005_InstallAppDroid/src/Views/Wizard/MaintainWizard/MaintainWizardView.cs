/*
 * Maintain wizard host; the tag nameof(WizardView) lets MainView.ReplaceWizardFragment find it.
 */
namespace InstallApp.Droid.Views.Wizard.MaintainWizard
{
    public class MaintainWizardView : WizardView
    {
        public override string TransactionTag => nameof(WizardView);
    }
}
