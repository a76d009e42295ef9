/*
 * Mount-wizard lock-configuration step. Next moves on to the open test with the job address, unit
 * and key. A handler for the DFU service's module-check result asks the user to install the DFU
 * module when it is missing or the wrong version. Otherwise the handler starts the module with the
 * session token, unit address, job id and server address, then opens the post-DFU-check screen.
 */
using System;
using GalsaNix.Services;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using InstallApp.CoreNew.ViewModels.Wizard.MountWizard;
using GalsaNix.Services.Keys;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    using Dashboard = InstallApp.CoreNew.Strings.Dashboard;

    public class ConfigureLockMountWizardViewModel : ConfigureLockWizardViewModel
    {
        private IExternalDFUService _externalDFUService;
        private ISessionManager _sessionManager;
        private IHostProvider _hostProvider;

        public ConfigureLockMountWizardViewModel(ILogService logService, IDialogManager dialogManager,
            IExternalDFUService externalDFUService, ISessionManager sessionManager, IHostProvider hostProvider) :
            base(logService, dialogManager)
        {
            _externalDFUService = externalDFUService;
            _sessionManager = sessionManager;
            _hostProvider = hostProvider;
        }


        protected override void Next()
        {            
            NavigateTo<TestUnitOpenMountWizardViewModel>(Tuple.Create(JobAddress, Unit, Key));
        }

        private async void _externalDFUService_ModuleCheckResultAsync(object sender, CheckResult checkResult)
        {
            // Detaches itself first, so each subscription handles at most one check result.
            _externalDFUService.ModuleCheckResult -= _externalDFUService_ModuleCheckResultAsync;
            
            // Missing-package and wrong-version results only offer installation; answering No
            // leaves the wizard on this step.
            if (CheckResult.MISSING_PACKAGE.Equals(checkResult))
            {
                if (await DialogManager.ShowYesNoQuestionAsync(Dashboard.DFUModulePromptTitle, Dashboard.DFUModulePrompt))
                    _externalDFUService.InstallModule();
            }
            else if (CheckResult.WRONG_VERSION.Equals(checkResult))
            {
                if (await DialogManager.ShowYesNoQuestionAsync(Dashboard.DFUModulePromptTitle, Dashboard.DFUModuleVersionPrompt))
                    _externalDFUService.InstallModule();
            }
            else
            {
                // The server address is the host URL and port joined by a colon. The post-check
                // screen then opens right after this call, with the job address and Bluetooth
                // address.
                _externalDFUService.StartModuleAsync(_sessionManager.SessionToken, BluetoothAddress, JobAddress.Id, $"{_hostProvider.HostUrl}:{_hostProvider.Port}");
                NavigateTo<InstallApp.CoreNew.ViewModels.JobAddresses.AfterDFUCheckViewModel>(Tuple.Create(JobAddress, BluetoothAddress)); 
            }
        }

    }

}
