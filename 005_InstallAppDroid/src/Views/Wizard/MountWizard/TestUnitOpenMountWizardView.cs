/*
 * Mount-wizard step that gets the one-button layout through TestUnitOpenWizardView.
 */
using InstallApp.Droid.Views.Wizard.BaseWizards;

namespace InstallApp.Droid.Views.Wizard.MountWizard
{
    public class TestUnitOpenMountWizardView : TestUnitOpenWizardView
    {
    }
}
