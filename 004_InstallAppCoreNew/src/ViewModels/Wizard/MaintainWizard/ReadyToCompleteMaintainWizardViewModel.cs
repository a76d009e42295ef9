/*
 * Final step of the maintenance wizard. It adds the performed actions to the base confirmation
 * text and reports them through the performed-actions service before the base completion work.
 * Navigation delivers a tuple of job address, selected tool bundles and performed actions, and the
 * unit is read from the job address. PreCompleteTaskAsync reports the actions first and then runs
 * the base pre-completion with the same token. If the report throws, the base step does not run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using InstallApp.CoreNew.Strings;

namespace InstallApp.CoreNew.ViewModels.Wizard.MaintainWizard
{
    public class ReadyToCompleteMaintainWizardViewModel : ReadyToCompleteWizardViewModel
    {
        private readonly IPerformedActionsService _performedActionsService;
        private IEnumerable<PerformedActionWrapper> _performedActions;

        public ReadyToCompleteMaintainWizardViewModel(GalsaNix.Services.Logs.ILogService logService, IDialogManager dialogManager, IJobsService jobsService, IToolBundlesService toolBundlesService, IPerformedActionsService performedActionsService, GalsaNix.Services.DoorProperties.IDoorPropertiesService doorPropertiesService)
            : base(logService, dialogManager, jobsService, toolBundlesService, doorPropertiesService)
        {
            _performedActionsService = performedActionsService;
        }

        public override string ConfirmationText
        {
            get
            {
                // The text is two newlines, the heading and ":\n", then the actions joined by
                // ",\n", or the Nothing text when the list is null or empty, followed by the base
                // text. For example, actions A and B give "\n\nHeading:\nA,\nB" plus the base
                // text.
                return
                    $"\n\n{JobAddressHistory.PerformedActions}:\n{(PerformedActions?.Any() == true ? string.Join(",\n", PerformedActions) : Shared.Nothing)}" +
                    base.ConfirmationText;
            }
        }

        protected IEnumerable<PerformedActionWrapper> PerformedActions
        {
            get { return _performedActions; }
            set
            {
                _performedActions = value;
                // Raises a change for ConfirmationText, because that text is built from this list.
                RaisePropertyChanged(() => ConfirmationText);
            }
        }

        protected override Type ParameterType
        {
            get
            {
                return
                    typeof(Tuple<InstallJobAddress, IEnumerable<ToolBundle>, IEnumerable<PerformedActionWrapper>>);
            }
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            if (parameter == null)
            {
                return;
            }
            // The "as" casts leave all three values null, rather than throwing, when the parameter
            // is some other type.
            JobAddress = (parameter as Tuple<InstallJobAddress, IEnumerable<ToolBundle>, IEnumerable<PerformedActionWrapper>>)?.Item1;
            ToolBundles = (parameter as Tuple<InstallJobAddress, IEnumerable<ToolBundle>, IEnumerable<PerformedActionWrapper>>)?.Item2;
            PerformedActions = (parameter as Tuple<InstallJobAddress, IEnumerable<ToolBundle>, IEnumerable<PerformedActionWrapper>>)?.Item3;
            // Unit is null if the job address, or its Address, is missing.
            Unit = JobAddress?.Address?.Unit;
        }

        protected override async Task PreCompleteTaskAsync(CancellationToken cancellationToken)
        {
            // The actions are reported before the base pre-completion runs.
            await _performedActionsService.ReportActionsTakenAsync(JobAddress.Id, PerformedActions, cancellationToken);
            await base.PreCompleteTaskAsync(cancellationToken);
        }
    }
}
