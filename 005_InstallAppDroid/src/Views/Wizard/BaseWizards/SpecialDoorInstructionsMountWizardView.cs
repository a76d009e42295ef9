/*
 * Concrete mount step that sets the same special door instructions layout that its abstract parent
 * already uses.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public  class SpecialDoorInstructionsMountWizardView : SpecialDoorInstructionsWizardView
    {
        protected override int LayoutId => Resource.Layout.SpecialDoorInstructionsWizardView;
    }
}
