/*
 * Base for a checklist step in which the user ticks which actions were performed for a job
 * address. On navigation it builds one PerformedActionViewModel per action generated by the
 * service; the next button only passes control to the subclass when at least one action is ticked.
 * Comment changes inside any row arrive as list-update messages and make the step re-announce
 * Actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.Strings;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public abstract class PerformedActionsWizardViewModel : BaseWizardViewModel
    {
        private readonly INotificationsManager _notificationsManager;
        private readonly IPerformedActionsService _performedActionsService;
        private IEnumerable<PerformedActionViewModel> _actions;
        private CoreCommand _nextStepCommand;
        private readonly object _token;

        protected PerformedActionsWizardViewModel(
            ILogService logService,
            IDialogManager dialogManager,
            IPerformedActionsService performedActionsService,
            INotificationsManager notificationsManager
            ) : base(logService, dialogManager)
        {
            _performedActionsService = performedActionsService;
            _notificationsManager = notificationsManager;
            // A ticked action's comment changes the list the screen shows.
            _token = notificationsManager.Subscribe<PerformedActionsListUpdateMessage>(message => RaisePropertyChanged(nameof(Actions)));
        }

        protected abstract void Next();

        protected override Type ParameterType => typeof(InstallJobAddress);

        public CoreCommand NextStepCommand => _nextStepCommand ?? (_nextStepCommand = new CoreCommand(NextStep));

        public IEnumerable<PerformedActionViewModel> Actions
        {
            get { return _actions; }
            set
            {
                _actions = value;
                RaisePropertyChanged(nameof(Actions));
            }
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);

            JobAddress = parameter as InstallJobAddress;
            // ToList materialises the rows once; a lazy sequence would create fresh view models on
            // each enumeration and lose their tick state.
            Actions =
                _performedActionsService.GenerateActions()
                    .Select(action => new PerformedActionViewModel(DialogManager, _notificationsManager, action))
                    .ToList();
        }

        /// <summary>
        /// Needs Actions to be set by navigation first; with no ticked row it shows a message and
        /// returns false.
        /// </summary>
        public bool CheckData()
        {
            if (!Actions.Any(viewModel => viewModel.WasPerformed))
            {
                DialogManager.ShowOkMessage(InstallApp.CoreNew.Strings.Wizard.SelectOneAction);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Next runs only after CheckData passes, so subclasses can assume at least one action is
        /// ticked.
        /// </summary>
        private void NextStep()
        {
            if (!CheckData())
                return;
            Next();
        }
    }
}
