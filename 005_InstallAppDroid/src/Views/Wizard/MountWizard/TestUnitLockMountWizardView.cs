/*
 * Mount-wizard step that gets the one-button layout through TestUnitLockWizardView.
 */
using InstallApp.Droid.Views.Wizard.BaseWizards;

namespace InstallApp.Droid.Views.Wizard.MountWizard
{
    public class TestUnitLockMountWizardView : TestUnitLockWizardView
    {
    }
}
