/*
 * Abstract wizard step that shows the available-units layout, reused by the mount wizard.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public abstract class AvailableUnitsWizardView : BaseWizardView
    {
        protected override int LayoutId => Resource.Layout.AvailableUnitsWizardView;
    }
}
