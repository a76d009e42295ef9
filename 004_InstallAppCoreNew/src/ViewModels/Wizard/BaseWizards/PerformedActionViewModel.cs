/*
 * Wraps one action for a checklist row: whether it was done and, for actions that allow it, a
 * free-text comment typed in a dialog. Ticking a commentable action opens the dialog at once;
 * unticking clears the comment. Every comment change is copied into the wrapper and announced
 * through the notifications manager so the containing list refreshes.
 */
using InstallApp.CoreNew.Helpers;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.Strings;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public class PerformedActionViewModel : BaseBaseViewModel
    {
        private readonly IDialogManager _dialogManager;
        private readonly INotificationsManager _notificationsManager;
        /// <summary>
        /// Receives the comment typed by the user, so the wrapper carries the result back to
        /// whoever created it.
        /// </summary>
        public readonly PerformedActionWrapper PerformedActionWrapper;

        private string _otherActions;
        private CoreCommand _performedActionClickCommand;
        private bool _wasPerformed;

        public PerformedActionViewModel(IDialogManager dialogManager,
            INotificationsManager notificationsManager,
            PerformedActionWrapper performedActionWrapper)
        {
            _dialogManager = dialogManager;
            _notificationsManager = notificationsManager;
            PerformedActionWrapper = performedActionWrapper;
        }

        public PerformedAction? PerformedAction => PerformedActionWrapper?.PerformedAction;

        public string ActionName => PerformedAction?.GetDisplayName();

        public bool WasPerformed
        {
            get { return _wasPerformed; }
            set
            {
                _wasPerformed = value;
                RaisePropertyChanged(nameof(WasPerformed));
                // Runs the commentable-action logic: ticking opens the comment dialog, unticking
                // clears the comment.
                OnCheckedChanged();
                if (!_wasPerformed)
                    OtherActions = null;
            }
        }

        /// <summary>
        /// Shares the backing field with WasPerformed but skips OnCheckedChanged, so a pre-set tick
        /// neither opens the dialog nor clears the comment.
        /// </summary>
        public bool WasPrePerformed
        {
            get { return _wasPerformed; }
            set
            {
                _wasPerformed = value;
                RaisePropertyChanged(() => WasPerformed);
            }
        }

        public CoreCommand PerformedActionClickCommand
            => _performedActionClickCommand ?? (_performedActionClickCommand = new CoreCommand(PerformedActionClick));

        /// <summary>
        /// Each set, including null, updates the wrapper's Comment and publishes a list-update
        /// message.
        /// </summary>
        public string OtherActions
        {
            get { return _otherActions; }
            set
            {
                _otherActions = value;
                RaisePropertyChanged(nameof(OtherActions));
                PerformedActionWrapper.Comment = value;
                _notificationsManager.Publish(new PerformedActionsListUpdateMessage(this));
            }
        }

        /// <summary>
        /// False when the wrapper is null or does not allow comments, even if the action is ticked.
        /// </summary>
        public bool HasComment => (PerformedActionWrapper?.CanHaveComment ?? false) && WasPerformed;

        private void OnCheckedChanged()
        {
            RaisePropertyChanged(() => HasComment);
            if (PerformedActionWrapper?.CanHaveComment ?? false)
            {
                if (WasPerformed)
                    PerformedActionClick();
                else
                    OtherActions = null;
            }
        }

        /// <summary>
        /// Does nothing unless the action is ticked and commentable; the dialog opens prefilled
        /// with the current comment.
        /// </summary>
        private async void PerformedActionClick()
        {
            if (!HasComment)
                return;

            string otherActions =
                await
                    _dialogManager.ShowInputDialogAsync(
                        string.Format(Strings.Wizard.OtherActionDialogTitle, ActionName), OtherActions);
            // A null reply means the dialog was cancelled, leaving the existing comment unchanged.
            if (otherActions == null)
                return;
            OtherActions = otherActions;
            RaisePropertyChanged(() => HasComment);
        }
    }
}
