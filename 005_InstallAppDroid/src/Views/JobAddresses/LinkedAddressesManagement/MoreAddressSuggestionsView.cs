/*
 * Suggestion screen built around an AutoCompleteTextView, with a Done menu action bound to
 * MoreAddressSuggestionsViewModel.DoneCommand. Once the view is created, the field gets focus
 * handling. The keyboard opens, a click selects all text, and picking a suggestion hides the
 * keyboard. The handlers attached in OnViewCreated are removed in OnDestroyView.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using InstallApp.CoreNew.ViewModels.JobAddresses.LinkedAddressesManagement;
using InstallApp.Droid.Helpers;
using System;

namespace InstallApp.Droid.Views.JobAddresses.LinkedAddressesManagement
{
  public class MoreAddressSuggestionsView : BaseFragmentView
    {
        /// <summary>
        /// Set in OnViewCreated and used by every handler here.
        /// </summary>
        private AutoCompleteTextView _autoCompleteTextView;
        protected override int LayoutId => Resource.Layout.JobAddresses_LinkedAddressesManagement_MoreAddressSuggestionsView;
        protected override int? MenuId => Resource.Menu.MoreAddressSuggestions;

        protected override void OnMenuCreated(IMenu menu)
        {
            menu.FindItem(Resource.Id.Menu_Done)?.SetTitle(ViewModel["Done"]);
        }

        protected override bool OnMenuItemClicked(int id)
        {
            switch (id)
            {
                case Resource.Id.Menu_Done:
                    (ViewModel as MoreAddressSuggestionsViewModel)?.DoneCommand?.Execute(null);
                    return true;
            }

            return base.OnMenuItemClicked(id);
        }

        protected override void OnViewCreated()
        {
            base.OnViewCreated();

            _autoCompleteTextView = View.FindViewById<AutoCompleteTextView>(Resource.Id.AutoCompleteTextView);
            _autoCompleteTextView.Click += AutoCompleteTextView_Click;
            _autoCompleteTextView.ItemClick += AutoCompleteTextView_ItemClick;
            // Post queues the keyboard request on the view's message queue, so it runs after the
            // current UI work rather than inside OnViewCreated.
            _autoCompleteTextView.Post(() => Utils.ShowKeyboardFor(_autoCompleteTextView));
        }

        private void AutoCompleteTextView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Utils.HideKeyboard(_autoCompleteTextView);
        }

        /// <summary>
        /// Selects the whole text so the next keystroke replaces it. For example, with the text
        /// "abc" the selection spans 0 to 3.
        /// </summary>
        private void AutoCompleteTextView_Click(object sender, EventArgs e)
        {
            _autoCompleteTextView.SelectAll();
            _autoCompleteTextView.SetSelection(0, _autoCompleteTextView.Text.Length);
        }

        /// <summary>
        /// Detaches both handlers from the field before the base class destroys the view.
        /// </summary>
        public override void OnDestroyView()
        {
            _autoCompleteTextView.Click -= AutoCompleteTextView_Click;
            _autoCompleteTextView.ItemClick -= AutoCompleteTextView_ItemClick;
            base.OnDestroyView();
        }
    }
}
