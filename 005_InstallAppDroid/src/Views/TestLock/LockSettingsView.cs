/*
 * Lock settings fragment with one refresh menu item. The item's title is localized through the
 * view model, and a click runs LockSettingsViewModel.RefreshCommand.
 */
using Android.Views;
using InstallApp.CoreNew.ViewModels;
using InstallApp.CoreNew.ViewModels.TestLock;

namespace InstallApp.Droid.Views.TestLock
{
    public class LockSettingsView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.LockSettingsView;
        protected override int? MenuId => Resource.Menu.Refresh;

        protected override void OnMenuCreated(IMenu menu)
        {
            var reloadItem = menu.FindItem(Resource.Id.menuActionRefresh);
            reloadItem?.SetTitle(new Java.Lang.String(((BaseViewModel)ViewModel)["Refresh"]));
        }

        protected override bool OnMenuItemClicked(int id)
        {
            if (id == Resource.Id.menuActionRefresh)
            {
                (ViewModel as LockSettingsViewModel)?.RefreshCommand?.Execute(null);
                return true;
            }

            return base.OnMenuItemClicked(id);
        }
    }

}
