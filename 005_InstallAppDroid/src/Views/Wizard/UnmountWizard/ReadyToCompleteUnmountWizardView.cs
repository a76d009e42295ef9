/*
 * Unmount-wizard step whose layout and behavior all come from ReadyToCompleteWizardView.
 */
using InstallApp.Droid.Views.Wizard.BaseWizards;

namespace InstallApp.Droid.Views.Wizard.UnmountWizard
{
    public class ReadyToCompleteUnmountWizardView : ReadyToCompleteWizardView
    {
    }
}
