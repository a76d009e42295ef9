/*
 * Fragment whose layout root is a WebView that loads the URL from NewJobViewModel once the view
 * exists.
 */
using Android.OS;
using Android.Views;
using Android.Webkit;
using InstallApp.CoreNew.ViewModels.Jobs;

namespace InstallApp.Droid.Views.Jobs
{
  public class NewJobView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.Jobs_NewJobView;

        protected override void OnViewCreated()
        {
            base.OnViewCreated();

            ((WebView)View).LoadUrl(((NewJobViewModel)ViewModel).Url);
        }
    }
}
