/*
 * Abstract wizard step that shows the special door instructions layout. The MvxViewFor attribute
 * ties it explicitly to SpecialDoorInstructionsWizardViewModel.
 */
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using MvvmCross.Core.ViewModels;

namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    [MvxViewFor(typeof(SpecialDoorInstructionsWizardViewModel))]
    public abstract class SpecialDoorInstructionsWizardView : BaseWizardView
    {
        protected override int LayoutId => Resource.Layout.SpecialDoorInstructionsWizardView;
    }
}
