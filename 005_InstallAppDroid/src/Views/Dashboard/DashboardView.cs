/*
 * Dashboard fragment layout that reports itself as the first fragment through the IsFirstFragment
 * override.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using InstallApp.CoreNew.ViewModels;

namespace InstallApp.Droid.Views.Dashboard
{
  public class DashboardView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.Dashboard_DashboardView;
        public override bool IsFirstFragment => true;
    }
}
