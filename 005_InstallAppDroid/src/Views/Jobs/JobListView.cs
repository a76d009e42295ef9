/*
 * Job list fragment with a search-and-refresh menu. Menu titles are localized through the view
 * model's indexer. Every change to the search text is copied to JobListViewModel.SearchText, and
 * the refresh item runs the view model's RefreshCommand. When the fragment is hidden, the search
 * query is cleared.
 */
using Android.Views;
using Android.Widget;
using InstallApp.CoreNew.ViewModels;
using InstallApp.CoreNew.ViewModels.Jobs;

namespace InstallApp.Droid.Views.Jobs
{
    public class JobListView : BaseFragmentView
    {
        private SearchView _searchView;

        protected override int LayoutId => Resource.Layout.JobListView;
        protected override int? MenuId => Resource.Menu.SearchAndRefresh;

        protected override void OnMenuCreated(IMenu menu)
        {
            
            var reloadItem = menu.FindItem(Resource.Id.menuActionRefresh);
            // The view model's indexer returns the localized text for a key. It is wrapped as a
            // Java string for SetTitle.
            reloadItem?.SetTitle(new Java.Lang.String(((BaseViewModel)ViewModel)["Refresh"]));

            // SearchMenu configuration
            var searchView = menu.FindItem(Resource.Id.menuActionSearch);
            searchView.SetTitle(new Java.Lang.String(((BaseViewModel)ViewModel)["Search"]));

             // The SearchView is kept in a field so OnMenuDestroyed can remove the handler and
             // OnHidden can reset the query.
             _searchView = (searchView.ActionView as SearchView);
            _searchView.QueryTextChange += SearchView_QueryTextChange;
        }

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            (ViewModel as JobListViewModel).SearchText = e.NewText;
        }

        protected override void OnMenuDestroyed()
        {
            _searchView.QueryTextChange -= SearchView_QueryTextChange;
            base.OnMenuDestroyed();
        }

        protected override bool OnMenuItemClicked(int id)
        {
            if (id == Resource.Id.menuActionRefresh)
            {
                (ViewModel as JobListViewModel)?.RefreshCommand?.Execute(null);
                return true;
            }

            return base.OnMenuItemClicked(id);
        }

        protected override void OnHidden()
        {
            // The null-conditional covers the case where OnHidden runs before any menu was
            // created.
            _searchView?.SetQuery(string.Empty, true); // filter must be restored to default state
            base.OnHidden();
        }

    }
}
