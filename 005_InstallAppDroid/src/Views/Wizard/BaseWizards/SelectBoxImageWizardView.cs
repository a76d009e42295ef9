/*
 * Abstract wizard step that shows the select-box-image layout, reused by the mount wizard.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public abstract class SelectBoxImageWizardView : BaseWizardView
    {
        protected override int LayoutId => Resource.Layout.SelectBoxImageWizardView;
    }
}
