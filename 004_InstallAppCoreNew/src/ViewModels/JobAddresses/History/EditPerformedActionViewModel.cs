/*
 * Edits the performed actions stored in a history comment, reusing the performed-actions wizard as
 * an embedded helper. On navigation it keeps the comment id, initialises the helper with the job
 * address and marks each action named in the comment's parameters as already performed. Saving
 * validates the helper, sends the chosen actions under the stored comment id and then leaves the
 * screen.
 */
using System;
using System.Linq;
using System.Resources;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.CommentsAndQuestions;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using MvvmCross.Core.ViewModels;

namespace InstallApp.CoreNew.ViewModels.JobAddresses.History
{

    public class EditPerformedActionViewModel : EditCommentViewModel
    {
        private readonly IPerformedActionsService _performedActionsService;
        private int _commentId;

        public EditPerformedActionViewModel(ILogService logService, IDialogManager dialogManager, IPerformedActionsService performedActionsService, EditPerformedActionsCommentViewModel helperViewModel) 
            : base (logService, dialogManager)
        {
            _performedActionsService = performedActionsService;
            HelperViewModel = helperViewModel;
        }

        public override string Title => JobAddressHistory.PerformedActions;

        public EditPerformedActionsCommentViewModel HelperViewModel { get; }

        protected override Type ParameterType => typeof (Tuple<InstallJobAddress, Comment>);

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            if (parameter == null)
            {
                return;
            }

            // comment.Id must be non-null, or .Value throws.
            var tuple = (Tuple<InstallJobAddress, Comment>)parameter;
            var jobAddress = tuple.Item1;
            var comment = tuple.Item2;

            _commentId = comment.Id.Value;

            HelperViewModel.InitWithParam(jobAddress);
            // Only parameters whose value is a PerformedAction count; parameters holding any other
            // value are skipped.
            var actions = comment.Parameters
                .Where(commentParameter => commentParameter.Value is PerformedAction)
                .Select(commentParameter => (PerformedAction) commentParameter.Value);
            foreach (var action in actions)
            {
                // Actions the helper does not list are ignored. For OTHER, the helper's free text
                // is filled from the comment's message.
                var actionHelper =
                    HelperViewModel.Actions.FirstOrDefault(vm => vm.PerformedAction == action);
                if (actionHelper != null)
                {
                    actionHelper.WasPrePerformed = true;
                    if (action == PerformedAction.OTHER)
                    {
                        actionHelper.OtherActions = comment.Message;
                    }
                }
            }
        }

        protected override async void Save()
        {
            // Returns without saving when the helper's check fails. The service call and the
            // navigation both run inside LoadAsync with its cancellation token, so the screen is
            // left only after the edit has completed.
            if (!HelperViewModel.CheckData()) return;

            await LoadAsync(async cancellationToken =>
            {
                await
                    _performedActionsService.EditActionsTakenAsync(_commentId,
                        HelperViewModel.Actions.Where(viewModel => viewModel.WasPerformed)
                            .Select(viewModel => viewModel.PerformedActionWrapper), cancellationToken);
                NavigateFrom(this);
            });
        }

        /// <summary>
        /// Wizard subclass used as a helper here; its Next is emptied so the wizard does not
        /// advance, and saving is left to the outer SaveCommand.
        /// </summary>
        public class EditPerformedActionsCommentViewModel : PerformedActionsWizardViewModel
        {
            public EditPerformedActionsCommentViewModel(ILogService logService,
                IDialogManager dialogManager,
                IPerformedActionsService performedActionsService,
                INotificationsManager notificationsManager)
                : base(logService, dialogManager, performedActionsService, notificationsManager)
            {

            }

            protected override void Next()
            {
                // do nothing
            }
        }

    }

}
