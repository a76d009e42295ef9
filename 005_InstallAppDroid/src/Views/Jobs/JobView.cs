/*
 * Shows one job with a collapsible details panel, four address lists switched by tab buttons, a
 * search box and a Refresh action. OnViewCreated looks up every widget once and opens the
 * new-addresses tab. OnShown attaches the click handlers, and OnHidden detaches them and clears
 * the search query. OnTabClicked is the single place that sets the visibility of buttons, lists
 * and underlines, so each tab click rebuilds the whole tab state from scratch. The menu's
 * SearchView pushes every text change into JobViewModel.SearchText, and Refresh runs
 * RefreshCommand.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using InstallApp.CoreNew.ViewModels;
using InstallApp.CoreNew.ViewModels.Jobs;

namespace InstallApp.Droid.Views.Jobs
{
  public class JobView : BaseFragmentView
    {
        /// <summary>
        /// Details panel and its two toggle buttons. After either toggle handler runs, exactly one
        /// of the two buttons is visible.
        /// </summary>
        private View _detailsView;
        private View _minimizeDetailsButton;
        private View _expandDetailsButton;

        /// <summary>
        /// One list per tab. OnTabClicked hides all of them and then shows at most one.
        /// </summary>
        private View _newAddressesListView;
        private View _completedAddressesListView;
        private View _cancelledAddressesListView;
        private View _totalAddressesListView;

        /// <summary>
        /// Tab buttons. The selected one is made Invisible rather than Gone, so it keeps its space
        /// in the row.
        /// </summary>
        private View _showNewAddressesButton;
        private View _showCompletedAddressesButton;
        private View _showCancelledAddressesButton;
        private View _showAllAddressesButton;

        /// <summary>
        /// Underlines under each tab. They are hidden with Invisible and shown only for the
        /// selected tab.
        /// </summary>
        private View _newAddressesTabUnderline;
        private View _completedAddressesTabUnderline;
        private View _cancelledAddressesTabUnderline;
        private View _totalAddressesTabUnderline;

        /// <summary>
        /// Assigned in OnMenuCreated. It can still be null in OnHidden if the menu never got
        /// created, which the ?. there allows for.
        /// </summary>
        private SearchView _searchView;

        protected override int LayoutId => Resource.Layout.Jobs_JobView;
        protected override int? MenuId => Resource.Menu.JobAddress;

        /// <summary>
        /// All lookups must finish before OnTabClicked and the handlers in OnShown use these
        /// fields, since neither checks for null.
        /// </summary>
        protected override void OnViewCreated()
        {
            base.OnViewCreated();

            _detailsView = View.FindViewById(Resource.Id.JobView_DetailsView);
            _minimizeDetailsButton = View.FindViewById(Resource.Id.JobView_MinimizeDetailsButton);
            _expandDetailsButton = View.FindViewById(Resource.Id.JobView_ExpandDetailsButton);

            _newAddressesListView = View.FindViewById(Resource.Id.JobView_NewAddressesListView);
            _completedAddressesListView = View.FindViewById(Resource.Id.JobView_CompletedAddressesListView);
            _cancelledAddressesListView = View.FindViewById(Resource.Id.JobView_CancelledAddressesListView);
            _totalAddressesListView = View.FindViewById(Resource.Id.JobView_TotalAddressesListView);

            _showNewAddressesButton = View.FindViewById(Resource.Id.JobView_ShowNewAddressesButton);
            _showCompletedAddressesButton = View.FindViewById(Resource.Id.JobView_ShowCompletedAddressesButton);
            _showCancelledAddressesButton = View.FindViewById(Resource.Id.JobView_ShowCancelledAddressesButton);
            _showAllAddressesButton = View.FindViewById(Resource.Id.JobView_ShowAllAddressesButton);

            _newAddressesTabUnderline = View.FindViewById(Resource.Id.JobView_NewAddressesTabUnderline);
            _completedAddressesTabUnderline = View.FindViewById(Resource.Id.JobView_CompletedAddressesTab_Underline);
            _cancelledAddressesTabUnderline = View.FindViewById(Resource.Id.JobView_CancelledAddressesTab_Underline);
            _totalAddressesTabUnderline = View.FindViewById(Resource.Id.JobView_TotalAddressesTab_Underline);

            // Sets the starting state to the new-addresses tab. No click handlers exist yet, so
            // this is a direct call.
            OnTabClicked(_showNewAddressesButton);
        }

        /// <summary>
        /// Each call subscribes again, so the handlers rely on OnHidden removing them before the
        /// next OnShown. Otherwise one click would fire them twice.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            _minimizeDetailsButton.Click += MinimizeDetailsButton_Click;
            _expandDetailsButton.Click += ExpandDetailsButton_Click;

            // All four tab buttons share one handler. It passes the clicked button to
            // OnTabClicked, which picks the tab by the button's Id.
            _showNewAddressesButton.Click += ShowAddressesButton_Click;
            _showCompletedAddressesButton.Click += ShowAddressesButton_Click;
            _showCancelledAddressesButton.Click += ShowAddressesButton_Click;
            _showAllAddressesButton.Click += ShowAddressesButton_Click;
        }

        private void ShowAddressesButton_Click(object sender, EventArgs e)
        {
            OnTabClicked((View)sender);
        }

        /// <summary>
        /// Shows the panel and swaps the toggle buttons: Minimize becomes visible and Expand
        /// becomes Gone.
        /// </summary>
        private void ExpandDetailsButton_Click(object sender, EventArgs e)
        {
            _detailsView.Visibility = ViewStates.Visible;
            _minimizeDetailsButton.Visibility = ViewStates.Visible;
            _expandDetailsButton.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Mirror of the expand handler. The panel and Minimize become Gone, and Expand becomes
        /// visible.
        /// </summary>
        private void MinimizeDetailsButton_Click(object sender, EventArgs e)
        {
            _detailsView.Visibility = ViewStates.Gone;
            _minimizeDetailsButton.Visibility = ViewStates.Gone;
            _expandDetailsButton.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Removes exactly the handlers that OnShown added, before base.OnHidden runs.
        /// </summary>
        protected override void OnHidden()
        {
            _minimizeDetailsButton.Click -= MinimizeDetailsButton_Click;
            _expandDetailsButton.Click -= ExpandDetailsButton_Click;

            _showNewAddressesButton.Click -= ShowAddressesButton_Click;
            _showCompletedAddressesButton.Click -= ShowAddressesButton_Click;
            _showCancelledAddressesButton.Click -= ShowAddressesButton_Click;
            _showAllAddressesButton.Click -= ShowAddressesButton_Click;

            // Empties the search box. The true argument also submits the empty query through the
            // SearchView.
            _searchView?.SetQuery(string.Empty, true);

            base.OnHidden();
        }

        /// <summary>
        /// Resets everything first, so the previous tab needs no tracking: all buttons visible, all
        /// lists Gone, all underlines Invisible. It then marks the clicked tab. For example,
        /// clicking the completed button shows the completed list and its underline, hides that
        /// button, and leaves the other three buttons visible.
        /// </summary>
        private void OnTabClicked(View tabButton)
        {
            _showNewAddressesButton.Visibility = ViewStates.Visible;
            _showCompletedAddressesButton.Visibility = ViewStates.Visible;
            _showCancelledAddressesButton.Visibility = ViewStates.Visible;
            _showAllAddressesButton.Visibility = ViewStates.Visible;

            _newAddressesListView.Visibility = ViewStates.Gone;
            _completedAddressesListView.Visibility = ViewStates.Gone;
            _cancelledAddressesListView.Visibility = ViewStates.Gone;
            _totalAddressesListView.Visibility = ViewStates.Gone;

            _newAddressesTabUnderline.Visibility = ViewStates.Invisible;
            _completedAddressesTabUnderline.Visibility = ViewStates.Invisible;
            _cancelledAddressesTabUnderline.Visibility = ViewStates.Invisible;
            _totalAddressesTabUnderline.Visibility = ViewStates.Invisible;

            // This runs before the switch. A button whose Id matches no case is still hidden, and
            // every list stays Gone.
            tabButton.Visibility = ViewStates.Invisible;

            switch (tabButton.Id)
            {
                case Resource.Id.JobView_ShowNewAddressesButton:
                    _newAddressesListView.Visibility = ViewStates.Visible;
                    _newAddressesTabUnderline.Visibility = ViewStates.Visible;
                    break;
                case Resource.Id.JobView_ShowCompletedAddressesButton:
                    _completedAddressesListView.Visibility = ViewStates.Visible;
                    _completedAddressesTabUnderline.Visibility = ViewStates.Visible;
                    break;
                case Resource.Id.JobView_ShowCancelledAddressesButton:
                    _cancelledAddressesListView.Visibility = ViewStates.Visible;
                    _cancelledAddressesTabUnderline.Visibility = ViewStates.Visible;
                    break;
                case Resource.Id.JobView_ShowAllAddressesButton:
                    _totalAddressesListView.Visibility = ViewStates.Visible;
                    _totalAddressesTabUnderline.Visibility = ViewStates.Visible;
                    break;
            }
        }

        /// <summary>
        /// Refresh is optional because of the ?.. The Search item and its SearchView action view
        /// are dereferenced directly, so both must exist in the JobAddress menu.
        /// </summary>
        protected override void OnMenuCreated(IMenu menu)
        {
            menu.FindItem(Resource.Id.Menu_Refresh)?.SetTitle(ViewModel["Refresh"]);

            var searchMenuItem = menu.FindItem(Resource.Id.Menu_Search);
            searchMenuItem.SetTitle(ViewModel["Search"]);

            _searchView = searchMenuItem.ActionView as SearchView;
            _searchView.QueryTextChange += SearchView_QueryTextChange;
        }

        /// <summary>
        /// Every keystroke and every clearing, including an empty string, goes straight into
        /// SearchText.
        /// </summary>
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            (ViewModel as JobViewModel).SearchText = e.NewText;
        }

        /// <summary>
        /// Unsubscribes the handler added in OnMenuCreated before the base class handles menu
        /// teardown.
        /// </summary>
        protected override void OnMenuDestroyed()
        {
            _searchView.QueryTextChange -= SearchView_QueryTextChange;
            base.OnMenuDestroyed();
        }

        /// <summary>
        /// Only Refresh is handled here. Search and all other ids fall through to the base class.
        /// </summary>
        protected override bool OnMenuItemClicked(int id)
        {
            if (id == Resource.Id.Menu_Refresh)
            {
                (ViewModel as JobViewModel)?.RefreshCommand?.Execute(null);
                return true;
            }

            return base.OnMenuItemClicked(id);
        }
    }
}
