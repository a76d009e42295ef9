/*
 * A fragment that only shows the ChooseAuthMethodView layout.
 */
namespace InstallApp.Droid.Views.Login
{
    public class ChooseAuthMethodView : BaseFragmentView
	{
        protected override int LayoutId => Resource.Layout.ChooseAuthMethodView;
    }
}
