/*
 * Mount step that is a YesNoWizardView but shows the DFUWizardView layout instead of the yes/no
 * layout.
 */
using InstallApp.Droid.Views.Wizard.BaseWizards;

namespace InstallApp.Droid.Views.Wizard.MountWizard
{
    public class DFUMountWizardView : YesNoWizardView
    {

        protected override int LayoutId => Resource.Layout.DFUWizardView;
    }
}
