/*
 * Manages the relations between linked addresses through Add, Edit and Delete menu actions. The
 * Edit and Delete items are shown or hidden by MvvmCross bindings to IsSelectingForDeleting, so
 * the menu follows the view model's selection mode. A click runs its command only when CanExecute
 * allows it, and the click counts as handled only in that case.
 */
using System.Windows.Input;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using InstallApp.CoreNew.ViewModels.JobAddresses.LinkedAddressesManagement;
using InstallApp.Droid.Helpers;
using MvvmCross.Binding.BindingContext;

namespace InstallApp.Droid.Views.JobAddresses.LinkedAddressesManagement
{
  public class ManageLinkedAddressesView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.JobAddresses_LinkedAddressesManagement_ManageLinkedAddressesView;
        protected override int? MenuId => Resource.Menu.ManageLinkedAddresses;

        protected override void OnMenuCreated(IMenu menu)
        {
            menu.FindItem(Resource.Id.Menu_Add)?.SetTitle(ViewModel["AddRelation"]);

            // Edit and Delete are wrapped in MenuItemWrapper instances so that their Visible
            // property can act as a binding target.
            var editMenuItem = menu.FindItem(Resource.Id.Menu_EditRelations);
            editMenuItem.SetTitle(ViewModel["EditRelations"]);
            var editMenuItemWrapper = new MenuItemWrapper(editMenuItem);

            var deleteMenuItem = menu.FindItem(Resource.Id.Menu_DeleteRelations);
            deleteMenuItem.SetTitle(ViewModel["DeleteRelations"]);
            var deleteMenuItemWrapper = new MenuItemWrapper(deleteMenuItem);

            // Delete's visibility follows IsSelectingForDeleting directly. Edit's visibility goes
            // through the InvertedBoolean conversion, so the two items switch together as the flag
            // changes.
            var bindingSet = this.CreateBindingSet<ManageLinkedAddressesView, ManageLinkedAddressesViewModel>();
            bindingSet.Bind(editMenuItemWrapper).For(n => n.Visible).To(vm => vm.IsSelectingForDeleting).WithConversion("InvertedBoolean");
            bindingSet.Bind(deleteMenuItemWrapper).For(n => n.Visible).To(vm => vm.IsSelectingForDeleting);
            bindingSet.Apply();
        }

        /// <summary>
        /// The switch only picks the command. Execution and the return value are shared below.
        /// Unknown ids go straight to the base class.
        /// </summary>
        protected override bool OnMenuItemClicked(int id)
        {
            ICommand command;
            switch (id)
            {
                case Resource.Id.Menu_Add:
                    command = (ViewModel as ManageLinkedAddressesViewModel).CreateNewLinkCommand;
                    break;
                case Resource.Id.Menu_EditRelations:
                    command = (ViewModel as ManageLinkedAddressesViewModel).EditLinkCommand;
                    break;
                case Resource.Id.Menu_DeleteRelations:
                    command = (ViewModel as ManageLinkedAddressesViewModel).DeleteCommand;
                    break;
                default:
                    return base.OnMenuItemClicked(id);
            }

            // A null command or a false CanExecute gives false, so the click is reported as not
            // handled and nothing runs.
            var canExecute = command?.CanExecute(null) == true;
            if (canExecute)
            {
                command.Execute(null);
            }
            return canExecute;
        }
    }
}
