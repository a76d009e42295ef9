/*
 * Concrete wizard step that shows the comment-and-photo layout with no added behavior.
 */
namespace InstallApp.Droid.Views.Wizard.BaseWizards
{
    public class CommentAndPhotoWizardView : BaseWizardView
    {
        protected override int LayoutId => Resource.Layout.CommentAndPhotoWizardView;
    }
}
