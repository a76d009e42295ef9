/*
 * Shows the comment history of one job address and leads to the add and edit screens. The address
 * arrives as the navigation parameter and is kept for every later load and navigation. On each
 * show, and on refresh, the history is fetched through LoadAsync and wrapped in item view models.
 * These are ordered newest first and filtered to items that have text or images. Text serves as a
 * status line, showing a no-history or failure message in place of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InstallApp.CoreNew.Helpers;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.CommentsAndQuestions;
using InstallApp.CoreNew.Strings;
using GalsaNix.Services.Logs;

namespace InstallApp.CoreNew.ViewModels.JobAddresses.History
{
    public class JobAddressHistoryViewModel : BaseFullScreenViewModel
    {
        private readonly ICommentsAndQuestionsService _commentsAndQuestionsService;

        private CoreCommand _addCommentCommand;
        private CoreCommand _refreshCommand;
        private IEnumerable<HistoryItemViewModel> _comments;
        private CoreCommand<HistoryItemViewModel> _editCommentCommand;
        private InstallJobAddress _jobAddress;
        private string _text;

        public JobAddressHistoryViewModel(ILogService logService, IDialogManager dialogManager, ICommentsAndQuestionsService commentsAndQuestionsService)
            : base(logService, dialogManager)
        {
            _commentsAndQuestionsService = commentsAndQuestionsService;
        }

        protected override System.Resources.ResourceManager ResourceManager => JobAddressHistory.ResourceManager;

        public override string Title => JobAddressHistory.Title;

        /// <summary>
        /// Declares the parameter type expected when navigating to this screen.
        /// </summary>
        protected override Type ParameterType => typeof(InstallJobAddress);

        public IEnumerable<HistoryItemViewModel> Comments
        {
            get { return _comments; }
            set
            {
                // HasHistory depends on Comments, so both are announced on every assignment.
                _comments = value;
                RaisePropertyChanged(() => Comments);
                RaisePropertyChanged(() => HasHistory);
            }
        }

        /// <summary>
        /// Stays false while IsBusy. The afterLoad callback raises it again once loading has
        /// finished.
        /// </summary>
        public bool HasHistory => !IsBusy && Comments != null && Comments.Any();

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged(() => Text);
            }
        }

        public CoreCommand AddCommentCommand => _addCommentCommand ?? (_addCommentCommand = new CoreCommand(AddComment));

        public CoreCommand<HistoryItemViewModel> EditCommentCommand => _editCommentCommand ?? (_editCommentCommand = new CoreCommand<HistoryItemViewModel>(EditComment));

        public CoreCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new CoreCommand(Refresh));

        private void EditComment(HistoryItemViewModel model)
        {
            // Because IsEditable requires CommentType to have a value, reading CommentType.Value
            // below is reached only for typed comments.
            if (!model.IsEditable)
                return;

            switch (model.CommentType.Value)
            {
                case AnyObject.AnyObjectType.PerformedAction:
                    // Both edit screens receive the address and the comment together as a tuple.
                    NavigateTo<EditPerformedActionViewModel>(Tuple.Create(_jobAddress, model.Comment));
                    break;
                case AnyObject.AnyObjectType.ToolBundle:
                    NavigateTo<EditUsedToolBundlesCommentViewModel>(Tuple.Create(_jobAddress, model.Comment));
                    break;
            }
        }

        public override async void OnShownAsync()
        {
            base.OnShownAsync();
            // The history reloads on every show, not just the first.
            await LoadHistoryAsync();
        }

        private Task LoadHistoryAsync()
        {
            return LoadAsync(async cancellationToken =>
                             {
                                 // Clearing Text first removes any earlier status message while
                                 // the new request runs.
                                 Text = string.Empty;
                                 RaisePropertyChanged(() => HasHistory);
                                 try
                                 {
                                     var comments = await _commentsAndQuestionsService.LoadHistoryAsync(_jobAddress.Id, cancellationToken);
                                     // If the service returns null, Comments keeps its previous
                                     // value.
                                     if (comments != null)
                                         Comments = comments.Select(comment =>
                                                                    {
                                                                        var viewModel = Get<HistoryItemViewModel>();
                                                                        viewModel.Comment = comment;
                                                                        viewModel.InstallJobAddress = _jobAddress;
                                                                        return viewModel;
                                                                    })
                                                            .OrderByDescending(viewModel => viewModel.Comment.CreatedDate)
                                                            .Where(commentViewModel => commentViewModel.HasMessage || commentViewModel.HasImages)
                                                            .ToArray();
                                     // Example: three comments that all lack text and images leave
                                     // an empty array, so the no-history message is shown.
                                     if (Comments == null || !Comments.Any())
                                         Text = JobAddressHistory.NoHistory;
                                 }
                                 catch
                                 {
                                     // Sets the failure message, then rethrows so LoadAsync still
                                     // sees the error.
                                     Text = JobAddressHistory.FailedToLoad;
                                     throw;
                                 }
                             }, afterLoad: () => { RaisePropertyChanged(() => HasHistory); });
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            // All later loads and navigations use this stored address.
            _jobAddress = (InstallJobAddress)parameter;
        }

        private void AddComment()
        {
            // Passes only the address, whereas editing passes the address together with the
            // comment.
            NavigateTo<AddCommentViewModel>(_jobAddress);
        }

        private async void Refresh()
        {
            // Uses the same load path as showing the screen.
            await LoadHistoryAsync();
        }
    }
}
