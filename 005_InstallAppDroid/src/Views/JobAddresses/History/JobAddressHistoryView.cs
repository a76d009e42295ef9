/*
 * Shows a job address history with Add Comment and Refresh menu actions. Each action runs the
 * matching command on JobAddressHistoryViewModel.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using InstallApp.CoreNew.ViewModels.JobAddresses.History;

namespace InstallApp.Droid.Views.JobAddresses.History
{
  public class JobAddressHistoryView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.JobAddresses_History_JobAddressHistoryView;
        protected override int? MenuId => Resource.Menu.JobAddressHistory;

        /// <summary>
        /// Both titles come from the view model's indexer. The ?. operators leave the titles unset
        /// if the item or the view model is missing.
        /// </summary>
        protected override void OnMenuCreated(IMenu menu)
        {
            menu.FindItem(Resource.Id.Menu_Add)?.SetTitle(ViewModel?["AddComment"]);
            menu.FindItem(Resource.Id.Menu_Refresh)?.SetTitle(ViewModel?["Refresh"]);
        }

        /// <summary>
        /// If the view model is not a JobAddressHistoryViewModel, nothing runs, but the click is
        /// still reported as handled.
        /// </summary>
        protected override bool OnMenuItemClicked(int id)
        {
            switch (id)
            {
                case Resource.Id.Menu_Add:
                    (ViewModel as JobAddressHistoryViewModel)?.AddCommentCommand?.Execute(null);
                    return true;
                case Resource.Id.Menu_Refresh:
                    (ViewModel as JobAddressHistoryViewModel)?.RefreshCommand?.Execute(null);
                    return true;
            }

            return base.OnMenuItemClicked(id);
        }
    }
}
