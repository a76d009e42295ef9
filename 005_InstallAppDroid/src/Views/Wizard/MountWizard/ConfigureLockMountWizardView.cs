/*
 * Mount-wizard step whose layout and behavior all come from ConfigureLockWizardView.
 */
using InstallApp.Droid.Views.Wizard.BaseWizards;

namespace InstallApp.Droid.Views.Wizard.MountWizard
{
    public class ConfigureLockMountWizardView : ConfigureLockWizardView
    {
    }
}
