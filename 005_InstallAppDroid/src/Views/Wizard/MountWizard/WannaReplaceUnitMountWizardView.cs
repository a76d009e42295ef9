/*
 * Mount-wizard step that uses the yes/no layout from YesNoWizardView unchanged.
 */
using InstallApp.Droid.Views.Wizard.BaseWizards;


namespace InstallApp.Droid.Views.Wizard.MountWizard
{
    public class WannaReplaceUnitMountWizardView : YesNoWizardView
    {
    }
}
