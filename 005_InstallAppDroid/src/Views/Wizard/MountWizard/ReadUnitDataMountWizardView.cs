/*
 * Mount-wizard step that gets the one-button layout through ReadUnitDataWizardView.
 */
using InstallApp.Droid.Views.Wizard.BaseWizards;

namespace InstallApp.Droid.Views.Wizard.MountWizard
{
    public class ReadUnitDataMountWizardView : ReadUnitDataWizardView
    {
    }
}
