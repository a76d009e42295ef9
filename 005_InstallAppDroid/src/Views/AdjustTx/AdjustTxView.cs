/*
 * Adds a Done action to a units list screen. The menu is inflated from the AdjustTx menu resource,
 * and its Done item runs the view model's DoneCommand.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using InstallApp.CoreNew.ViewModels.AdjustTx;
using InstallApp.Droid.Views.TestLock;

namespace InstallApp.Droid.Views.AdjustTx
{
  public class AdjustTxView : BaseUnitsListView
  {
    protected override int LayoutId => Resource.Layout.AdjustTx_AdjustTxView;
    protected override int? MenuId => Resource.Menu.AdjustTx;

    /// <summary>
    /// The item's title is the text that the view model's indexer returns for the key "Done".
    /// </summary>
    protected override void OnMenuCreated(IMenu menu)
    {
      menu.FindItem(Resource.Id.Menu_Done)?.SetTitle(ViewModel["Done"]);
    }

    protected override bool OnMenuItemClicked(int id)
    {
      switch (id)
      {
        // Returning true tells the menu that this id was handled. Other ids fall through to the
        // base class.
        case Resource.Id.Menu_Done:
          (ViewModel as AdjustTxViewModel)?.DoneCommand?.Execute(null);
          return true;
      }

      return base.OnMenuItemClicked(id);
    }
  }
}
