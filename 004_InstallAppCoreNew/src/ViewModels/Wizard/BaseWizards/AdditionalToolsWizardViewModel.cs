/*
 * Shows the tool bundles for the current unit as checkable groups on a wizard step and gives
 * subclasses the bundles the user checked. On navigation it asks the bundle service for the groups
 * that match the unit type and wraps each one in a group view model that shares the notifications
 * manager. Each group publishes a list-update message when a check or a comment changes, and the
 * subscription made in the constructor answers by raising a change for ToolBundles. The next-step
 * command only forwards to the abstract Next.
 */
using System.Collections.Generic;
using System.Linq;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public abstract class AdditionalToolsWizardViewModel : BaseWizardViewModel
    {
        private readonly INotificationsManager _notificationsManager;
        private readonly IToolBundlesService _toolBundlesService;
        private CoreCommand _nextStepCommand;
        private IEnumerable<ToolBundleGroupViewModel> _toolBundles;
        /// <summary>
        /// Token returned by the list-update subscription made in the constructor.
        /// </summary>
        private readonly object _token;

        protected AdditionalToolsWizardViewModel(GalsaNix.Services.Logs.ILogService logService, IDialogManager dialogManager, IToolBundlesService toolBundlesService, INotificationsManager notificationsManager) : base(logService, dialogManager)
        {
            _toolBundlesService = toolBundlesService;
            _notificationsManager = notificationsManager;
            // A checked bundle or its comment changes the list the screen shows.
            _token = notificationsManager.Subscribe<ToolBundlesListUpdateMessage>(message => RaisePropertyChanged(() => ToolBundles));
        }

        public CoreCommand NextStepCommand
        {
            get { return _nextStepCommand ?? (_nextStepCommand = new CoreCommand(NextStep)); }
        }

        public IEnumerable<ToolBundleGroupViewModel> ToolBundles
        {
            get { return _toolBundles; }
            set
            {
                _toolBundles = value;
                RaisePropertyChanged(() => ToolBundles);
            }
        }

        protected IEnumerable<ToolBundle> SelectedToolBundles
        {
            get
            {
                // Null until OnNavigatedToAsync has filled ToolBundles. After that it flattens
                // every group, keeps the checked items and yields their bundles.
                return ToolBundles?
                    .SelectMany(group => group.Where(item => item.IsChecked))?
                    .Select(viewModel => viewModel.Bundle);
            }
        }

        private void NextStep()
        {
            Next();
        }

        protected abstract void Next();

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            // Unit may be null here, in which case a null unit type is passed to the service.
            var groups = _toolBundlesService.GetToolBundles(Unit?.UnitType);
            // ToList builds the group view models once, so the screen and SelectedToolBundles see
            // the same instances and their checked state. A deferred Select would create fresh,
            // unchecked view models on each enumeration.
            ToolBundles = groups.Select(group => new ToolBundleGroupViewModel(DialogManager, _notificationsManager, group)).ToList();
        }
    }
}
