/*
 * Fragment that only supplies the layout for the linked addresses screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace InstallApp.Droid.Views.JobAddresses
{
  public class LinkedAddresssesView : BaseFragmentView
  {
    protected override int LayoutId => Resource.Layout.JobAddresses_LinkedAddresssesView;
  }
}
