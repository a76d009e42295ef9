/*
 * Abstract one-button wizard step for the open test that adds nothing to its base.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public abstract class TestUnitOpenWizardView : OneButtonWizardView
    {
       
    }
}
