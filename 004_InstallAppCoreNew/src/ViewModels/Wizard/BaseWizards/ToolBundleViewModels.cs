using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    /// <summary>
    /// Wraps tool bundle groups and their bundles for a checklist. Each group builds one view model
    /// per bundle and listens for CheckedChanged. It then refreshes its summary of checked bundle
    /// ids and publishes a ToolBundlesListUpdateMessage. A bundle that accepts free text opens an
    /// input dialog for a comment when it is checked, or tapped while checked, and clears its
    /// comment when unchecked. A saved comment also publishes the update message. IsPreChecked sets
    /// the same state without raising CheckedChanged, so it neither prompts nor notifies.
    /// </summary>
    public class ToolBundleGroupViewModel : BaseBaseViewModel, IEnumerable<ToolBundleViewModel>
    {
        private readonly ToolBundleGroup _group;
        private readonly IEnumerable<ToolBundleViewModel> _items;
        private readonly INotificationsManager _notificationsManager;

        public ToolBundleGroupViewModel(IDialogManager dialogManager, INotificationsManager notificationsManager,
            ToolBundleGroup group)
        {
            _group = group;
            _notificationsManager = notificationsManager;
            // ToList fixes the instances, so the handlers attached below and the checked state
            // belong to the same objects the group enumerates.
            _items =
                group.Bundles.Select(
                    bundle => new ToolBundleViewModel(dialogManager, notificationsManager, bundle)).ToList();

            foreach (var toolBundleViewModel in _items)
            {
                toolBundleViewModel.CheckedChanged += (s, e) =>
                {
                    RaisePropertyChanged(() => SelectedItems);
                    RaisePropertyChanged(() => HasSelectedItems);
                    _notificationsManager.Publish(new ToolBundlesListUpdateMessage(this));
                };
            }
        }

        public string Title => _group.Description;

        /// <summary>
        /// The ids of checked bundles joined by ", ", so ids 3 and 7 give "3, 7". The result is
        /// empty when nothing is checked, which is what HasSelectedItems tests.
        /// </summary>
        public string SelectedItems
            =>
                string.Join(", ",
                    _items.Where(item => item.IsChecked)
                        .Select(item => item.Bundle.Id));

        public bool HasSelectedItems => !string.IsNullOrEmpty(SelectedItems);

        public IEnumerator<ToolBundleViewModel> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ToolBundleViewModel : BaseBaseViewModel
    {
        private readonly IDialogManager _dialogManager;
        private readonly INotificationsManager _notificationsManager;
        private bool _isChecked;
        private CoreCommand _toolBundleClickCommand;

        public ToolBundleViewModel(IDialogManager dialogManager, INotificationsManager notificationsManager,
            ToolBundle bundle)
        {
            _dialogManager = dialogManager;
            _notificationsManager = notificationsManager;
            Bundle = bundle;
        }

        public ToolBundle Bundle { get; }

        /// <summary>
        /// Shares _isChecked with IsChecked but raises only the IsChecked change. The group
        /// summary, HasSelectedItems and IsDescriptionClickable are not refreshed, and no message
        /// is published.
        /// </summary>
        public bool IsPreChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
                OnCheckedChanged();
            }
        }

        public CoreCommand ToolBundleClickCommand => _toolBundleClickCommand ?? (_toolBundleClickCommand = new CoreCommand(ToolBundleClick));

        /// <summary>
        /// The comment can be edited only for free-text bundles that are checked.
        /// </summary>
        public bool IsDescriptionClickable => Bundle.CanHaveFreeText && IsChecked;

        public string Description
        {
            get
            {
                // When both parts are set, this gives "Description\n(Comment)". For example,
                // "Other" and "ladder" give "Other\n(ladder)". Otherwise it concatenates whichever
                // is set, and two nulls give an empty string.
                return !string.IsNullOrEmpty(Bundle.Description) && !string.IsNullOrEmpty(Bundle.Comment)
                    ? Bundle.Description +
                      (!string.IsNullOrEmpty(Bundle.Comment)
                          ? "\n(" + Bundle.Comment + ")"
                          : string.Empty)
                    : Bundle.Description + Bundle.Comment;
            }
        }

        private async void ToolBundleClick()
        {
            if (!IsDescriptionClickable)
            {
                return;
            }

            // The dialog title is formatted with the bundle id, and the field is prefilled with
            // the current comment.
            var newComment = await _dialogManager.ShowInputDialogAsync(string.Format(Strings.Wizard.OtherActionDialogTitle, 
                Bundle.Id), Bundle.Comment);

            // A null result leaves the comment unchanged and publishes nothing.
            if (newComment == null)
            {
                return;
            }

            Bundle.Comment = newComment;
            RaisePropertyChanged(() => Description);
            _notificationsManager.Publish(new ToolBundlesListUpdateMessage(this));
        }

        public event System.EventHandler CheckedChanged;

        private void OnCheckedChanged()
        {
            // Raised before the free-text handling, so the group refreshes its summary even while
            // the dialog is still open.
            CheckedChanged?.Invoke(this, System.EventArgs.Empty);
            RaisePropertyChanged(() => IsDescriptionClickable);
            if (!Bundle.CanHaveFreeText)
            {
                return;
            }

            if (IsChecked)
            {
                // Checking a free-text bundle opens the comment dialog at once. ToolBundleClick is
                // async void, so this method does not wait for it.
                ToolBundleClick();
            }
            else
            {
                // Unchecking discards any comment the user entered.
                Bundle.Comment = string.Empty;
                RaisePropertyChanged(() => Description);
            }
        }
    }
}
