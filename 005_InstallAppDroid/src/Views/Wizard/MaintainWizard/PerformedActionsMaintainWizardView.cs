/*
 * Maintain-wizard step whose layout and behavior all come from PerformedActionsWizardView.
 */
using InstallApp.Droid.Views.Wizard.BaseWizards;

namespace InstallApp.Droid.Views.Wizard.MaintainWizard
{
    public class PerformedActionsMaintainWizardView : PerformedActionsWizardView
    {
    }
}
