/*
 * Lets the user add a comment and photos to a job address, with an optional detour to add tool
 * bundles for the address's unit. Navigation hands in the job address, which is stored and passed
 * to the helper wizard view model that does the comment and photo work. The tool-bundle path opens
 * another screen and waits for a ToolBundlesAddedMessage. When that message arrives, this screen
 * unsubscribes and closes itself.
 */
using System;
using System.Resources;
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.Messages;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using MvvmCross.Core.ViewModels;

namespace InstallApp.CoreNew.ViewModels.JobAddresses.History
{
    public class AddCommentViewModel : BaseFullScreenViewModel
    {
        private InstallJobAddress _jobAddress;
        private CoreCommand _addToolbundlesCommand;
        private object _token;
        private readonly IToolBundlesService _toolBundlesService;
        private readonly INotificationsManager _notificationsManager;

        public AddCommentViewModel(ILogService logService, IDialogManager dialogManager, IToolBundlesService toolBundlesService, CommentAndPhotoWizardViewModel helperViewModel, INotificationsManager notificationsManager) : base(logService, dialogManager)
        {
            HelperViewModel = helperViewModel;
            _toolBundlesService = toolBundlesService;
            _notificationsManager = notificationsManager;
        }

        public CommentAndPhotoWizardViewModel HelperViewModel { get; }

        /// <summary>
        /// Reads _jobAddress, so it is only valid after OnNavigatedToAsync has stored the
        /// parameter; a missing unit passes a null unit type to the service.
        /// </summary>
        public bool HasToolbundles => _toolBundlesService.HasToolBundlesFor(_jobAddress.Address.Unit?.UnitType);

        /// <summary>
        /// The command is built once, on first access, and can run only while the view model is not
        /// busy.
        /// </summary>
        public CoreCommand AddToolbundlesCommand => _addToolbundlesCommand ?? (_addToolbundlesCommand = new CoreCommand(AddToolbundles, () => !IsBusy));

        private void AddToolbundles()
        {
            NavigateTo<AdditionalToolsHistoryViewModel>(Tuple.Create(_jobAddress, _jobAddress.Address.Unit));
            // The token guard means repeated taps subscribe only once, so a single
            // ToolBundlesAddedMessage closes the screen once.
            if (_token == null)
            {
                _token = _notificationsManager.Subscribe<ToolBundlesAddedMessage>(OnToolBundlesAddedMessage);
            }
        }
        private void OnToolBundlesAddedMessage(ToolBundlesAddedMessage obj)
        {
            // Clearing the token after unsubscribing lets a later AddToolbundles subscribe again.
            _notificationsManager.UnSubscribe<ToolBundlesAddedMessage>(_token);
            _token = null;
            Close(this);
        }

        protected override Type ParameterType => typeof(InstallJobAddress);

        protected override ResourceManager ResourceManager => AddComment.ResourceManager;

        public override string Title => AddComment.Title;

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            // The cast throws if navigation passes anything other than an InstallJobAddress.
            _jobAddress = (InstallJobAddress) parameter;
            HelperViewModel.InitWithParam(_jobAddress);
        }

        private void Save()
        {
            Close(this);
        }
    }
}
