/*
 * Mount-wizard step whose layout and behavior all come from AdditionalToolsWizardView.
 */
using InstallApp.Droid.Views.Wizard.BaseWizards;

namespace InstallApp.Droid.Views.Wizard.MountWizard
{
    public class AdditionalToolsMountWizardView : AdditionalToolsWizardView
    {
    }
}
