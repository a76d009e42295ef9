/*
 * Screen for adding a linked address, with Save and More Addresses menu actions. These map onto
 * DoneCommand and MoreAddressesCommand of AddLinkedAddressViewModel.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using InstallApp.CoreNew.ViewModels.JobAddresses.LinkedAddressesManagement;

namespace InstallApp.Droid.Views.JobAddresses.LinkedAddressesManagement
{
  public class AddLinkedAddressView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.JobAddresses_LinkedAddressesManagement_AddLinkedAddressView;
        protected override int? MenuId => Resource.Menu.AddLinkedAddress;

        protected override void OnMenuCreated(IMenu menu)
        {
            // The Save item takes its title from the "Done" key, matching the DoneCommand it
            // triggers.
            menu.FindItem(Resource.Id.Menu_Save)?.SetTitle(ViewModel["Done"]);
            menu.FindItem(Resource.Id.Menu_MoreAddresses).SetTitle(ViewModel["MoreAddresses"]);
        }

        /// <summary>
        /// Both handled ids return true even when the cast or the command yields null and nothing
        /// runs.
        /// </summary>
        protected override bool OnMenuItemClicked(int id)
        {
            switch (id)
            {
                case Resource.Id.Menu_Save:
                    (ViewModel as AddLinkedAddressViewModel)?.DoneCommand?.Execute(null);
                    return true;
                case Resource.Id.Menu_MoreAddresses:
                    (ViewModel as AddLinkedAddressViewModel)?.MoreAddressesCommand?.Execute(null);
                    return true;
            }

            return base.OnMenuItemClicked(id);
        }
    }
}
