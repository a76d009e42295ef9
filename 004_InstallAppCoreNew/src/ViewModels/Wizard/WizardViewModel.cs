/*
 * Base for wizard shells. It holds the current job address, keeps it up to date from the jobs
 * service while shown, and navigates to the first step on the first show only. The subscription is
 * added in OnShownAsync and removed in OnHidden, so each show and hide pair balances.
 */
using System;
using System.Linq.Expressions;
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.Wizard
{
    public abstract class WizardViewModel : BaseFullScreenViewModel
    {
        protected abstract void NavigateToFirstWizardStep();
        /// <summary>
        /// Cleared after the first show, so returning to the shell does not restart the wizard.
        /// </summary>
        private bool _firstTimeShown = true;
        private readonly IJobsService _jobsService;

        protected WizardViewModel(ILogService logService, IDialogManager dialogManager, IJobsService jobsService) : base(logService, dialogManager)
        {
            _jobsService = jobsService;
        }

        protected override Type ParameterType => typeof(InstallJobAddress);

        private InstallJobAddress _jobAddress;
        public virtual InstallJobAddress JobAddress
        {
            get { return _jobAddress; }
            protected set
            {
                _jobAddress = value;
                RaisePropertyChanged(nameof(JobAddress));
                // Also notifies HasUnit, which is computed from JobAddress.
                this.RaisePropertyChanged(() => HasUnit);
            }
        }

        public bool HasUnit => JobAddress?.Address?.Unit != null;

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            if (parameter == null)
                return;

            // A parameter of any other type sets JobAddress to null through the as cast.
            var job = parameter as InstallJobAddress;
            JobAddress = job;
        }

        public override void OnShownAsync()
        {
            base.OnShownAsync();
            _jobsService.InstallJobAddressChanged += JobsService_InstallJobAddressChanged;
            if (_firstTimeShown)
            {
                NavigateToFirstWizardStep();
                _firstTimeShown = false;
            }
        }

        public override void OnHidden()
        {
            _jobsService.InstallJobAddressChanged -= JobsService_InstallJobAddressChanged;
            base.OnHidden();
        }
        
        private void JobsService_InstallJobAddressChanged(object sender, InstallJobAddressChangedEventArgs e)
        {
            // Only a change for the same job id replaces the address; changes to other jobs are
            // ignored.
            if(JobAddress != null && e.InstallJobAddress.Id == JobAddress.Id)
                JobAddress = e.InstallJobAddress;
        }
    }
}
