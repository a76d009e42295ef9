/*
 * Builds the main dashboard menu from the user's permissions and the app settings, and also checks
 * at construction whether the external DFU module is present. The check reports back by event: the
 * constructor subscribes and starts the check, and the handler detaches itself on the first
 * result. When the module is missing or has the wrong version, the handler asks the user whether
 * to install it. Menu entries are resolved through Get and added in a fixed order: jobs and
 * AdjustTx first, then the optional lock test, manufacturer test and app update, and logout last.
 */
using System.Linq;
using InstallApp.CoreNew.ViewModels.DahboardCommands;
using InstallApp.CoreNew.Services;
using GalsaNix.Services;
using GalsaNix.Services.Context;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Settings;

namespace InstallApp.CoreNew.ViewModels.Dashboard
{
    public class DashboardViewModel : BaseDashboardViewModel
    {
        private readonly IAppContext _appContext;
        private readonly IExternalDFUService _externalDFUService;
        private readonly GalsaNix.Services.Session.ISessionManager _sessionManager;
        private readonly IAppSettings _appSettings;

        protected override System.Resources.ResourceManager ResourceManager { get; } = Strings.Dashboard.ResourceManager;

        public DashboardViewModel(ILogService logService, IDialogManager dialogManager, IAppSettings appSettings, IAppContext appContext, IExternalDFUService externalDFUService, GalsaNix.Services.Session.ISessionManager sessionManager) : base(logService, dialogManager)
        {
            _appSettings = appSettings;
            _appContext = appContext;
            _externalDFUService = externalDFUService;
            _sessionManager = sessionManager;
            // The check runs once per view-model instance, as part of construction, not each time
            // the screen is shown.
            CheckModule();
        }

        private void CheckModule()
        {
            // The handler is subscribed before CheckModule is called, so a result raised during
            // that call is not missed.
            _externalDFUService.ModuleCheckResult += _externalDFUService_ModuleCheckResultAsync;
            _externalDFUService.CheckModule();
        }

        private async void _externalDFUService_ModuleCheckResultAsync(object sender, CheckResult checkResult)
        {
            // Detaching first means only the first result is handled. Any result other than the
            // two checked below shows no prompt.
            _externalDFUService.ModuleCheckResult -= _externalDFUService_ModuleCheckResultAsync;
            if (CheckResult.MISSING_PACKAGE.Equals(checkResult))
            {
                // The two branches differ only in the prompt text. Answering no leaves the module
                // as it is.
                if (await DialogManager.ShowYesNoQuestionAsync(Strings.Dashboard.DFUModulePromptTitle, Strings.Dashboard.DFUModulePrompt))
                {
                    _externalDFUService.InstallModule();
                }
            }
            else if (CheckResult.WRONG_VERSION.Equals(checkResult))
            {
                if (await DialogManager.ShowYesNoQuestionAsync(Strings.Dashboard.DFUModulePromptTitle, Strings.Dashboard.DFUModuleVersionPrompt))
                {
                    _externalDFUService.InstallModule();
                }
            }
        }

        protected override void CreateDashboardCommands()
        {
            var showJobsDashboardCommand = Get<ShowJobsDashboardCommand>();
            DashboardCommands.Add(showJobsDashboardCommand);

            var adjustTxDashboardCommand = Get<AdjustTxDashboardCommand>();
            DashboardCommands.Add(adjustTxDashboardCommand);

            // Lock testing is offered to both manufacturer and master permissions; the
            // manufacturer test below needs the manufacturer permission alone.
            if (_appContext.SecurityConfig.Permissions.Any(permission => permission.Type == PermissionType.INSTALLJOB_MANUFACTURER || permission.Type == PermissionType.INSTALLJOB_MASTER))
            {
                var testLocksDashboardCommand = Get<TestLockDashboardCommand>();
                DashboardCommands.Add(testLocksDashboardCommand);
            }

            if (_appContext.SecurityConfig.Permissions.Any(permission => permission.Type == PermissionType.INSTALLJOB_MANUFACTURER))
            {
                var manufacturerDashboardCommand = Get<ManufacturerTestDashboardCommand>();
                DashboardCommands.Add(manufacturerDashboardCommand);
            }

            // A null or empty UpdateURL leaves the update entry out entirely.
            if (!string.IsNullOrEmpty(_appSettings.UpdateURL))
            {
                var updateAppDashboardCommand = Get<UpdateAppDashboardCommand>();
                DashboardCommands.Add(updateAppDashboardCommand);
            }

            // Logout is added after all conditional entries, so it is always the final item.
            var logoutDashboardCommand = Get<LogoutDashboardCommand>();
            DashboardCommands.Add(logoutDashboardCommand);
        }
    }
}
