/*
 * Edits the tool bundles recorded in a history comment, reusing the additional-tools wizard as an
 * embedded helper. On navigation it keeps the comment id and initialises the helper with the job
 * address. It then pre-ticks each bundle listed in the comment's parameters and restores that
 * bundle's saved comment. Saving sends every checked bundle under the stored comment id and then
 * leaves the screen.
 */
using System;
using System.Linq;
using System.Resources;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.CommentsAndQuestions;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using MvvmCross.Core.ViewModels;

namespace InstallApp.CoreNew.ViewModels.JobAddresses.History
{

    public class EditUsedToolBundlesCommentViewModel : EditCommentViewModel
    {
        private readonly IToolBundlesService _bundlesService;
        private int _commentId;

        public EditUsedToolBundlesCommentViewModel(ILogService logService, IDialogManager dialogManager,
            IToolBundlesService bundlesService, EditAdditionalToolsCommentViewModel helperViewModel) : base(logService, dialogManager)
        {
            _bundlesService = bundlesService;
            HelperViewModel = helperViewModel;
        }



        public override string Title => JobAddressHistory.AdditionalBundles;

        public EditAdditionalToolsCommentViewModel HelperViewModel { get; }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            if (parameter == null)
            {
                return;
            }

            var tuple = (Tuple<InstallJobAddress, Comment>)parameter;
            var jobAddress = tuple.Item1;
            var comment = tuple.Item2;

            // Throws if the comment has no id. The helper's groups are flattened into one list
            // once, so the loop below does not re-walk them for every saved bundle.
            _commentId = comment.Id.Value;
            HelperViewModel.InitWithParam(jobAddress);
            var bundlesHelper = HelperViewModel.ToolBundles.SelectMany(group => group).ToList();
            foreach (var bundle in comment.Parameters.Where(commentParameter => commentParameter.Value is ToolBundle).Select(commentParameter => commentParameter.Value as ToolBundle))
            {
                // Bundles are matched by Id, and saved bundles the helper does not offer are
                // ignored. IsPreChecked is used rather than IsChecked, so no CheckedChanged fires
                // and no comment dialog opens for free-text bundles while loading; the saved
                // comment is then copied onto the helper's bundle.
                var bundleHelper = bundlesHelper.FirstOrDefault(viewModel => viewModel.Bundle.Id == bundle.Id);
                if (bundleHelper != null)
                {
                    bundleHelper.IsPreChecked = true;
                    bundleHelper.Bundle.Comment = bundle.Comment;
                }
            }
        }

        protected override async void Save()
        {
            // There is no validation step here. The edit and the navigation run inside LoadAsync,
            // and the screen is left only after the edit completes.
            await LoadAsync(async cancellationToken =>
            {
                await _bundlesService.EditUsedBundlesAsync(_commentId, HelperViewModel.ToolBundles.SelectMany(group => group).Where(viewModel => viewModel.IsChecked).Select(viewModel => viewModel.Bundle), cancellationToken);
                NavigateFrom(this);
            });
        }

        /// <summary>
        /// Helper wizard that takes a bare job address as its parameter. Its Next does nothing, so
        /// saving is left to the outer screen. Navigation stores the address in JobAddress, which
        /// becomes null if the parameter is of another type.
        /// </summary>
        public class EditAdditionalToolsCommentViewModel : AdditionalToolsWizardViewModel
        {
            public EditAdditionalToolsCommentViewModel(ILogService logService, IDialogManager dialogManager, IToolBundlesService toolBundlesService, INotificationsManager notificationsManager) : base(logService, dialogManager, toolBundlesService, notificationsManager)
            {
            }

            protected override Type ParameterType => typeof(InstallJobAddress);

            protected override void Next()
            {
                // do nothing
            }

            protected override void OnNavigatedToAsync(object parameter)
            {
                base.OnNavigatedToAsync(parameter);
                if (parameter == null)
                {
                    return;
                }
                JobAddress = parameter as InstallJobAddress;
            }
        }

    }
}
