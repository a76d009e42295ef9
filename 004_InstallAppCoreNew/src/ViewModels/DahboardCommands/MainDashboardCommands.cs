/*
 * Tiles for the main dashboard. Each command gives an image key, a label from Strings.Dashboard
 * and a DoCommand that either navigates to a view model or calls a service. Navigation tiles
 * switch screens directly, while Logout runs its service call through LoadAsync, which supplies
 * the cancellation token. Collaborating services come in through the constructors and are kept in
 * readonly fields.
 */
using System.Linq;
using GalsaNix.Services;
using GalsaNix.Services.Context;
using GalsaNix.Services.Login;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Settings;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels.Jobs;
using InstallApp.CoreNew.ViewModels.TestLock;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    /// <summary>
    /// Opens the job list, with no argument passed to the navigation.
    /// </summary>
    public class ShowJobsDashboardCommand : DashboardCommand
    {
        public ShowJobsDashboardCommand(ILogService logService, IDialogManager dialogManager)
            : base(logService, dialogManager)
        {
        }

        public override string Image => "dashboard_jobs";

        public override string Label => Strings.Dashboard.ShowJobs;

        protected override void DoCommand()
        {
            NavigateTo<JobListViewModel>();
        }
    }

    /// <summary>
    /// Opens the detached lock test by the user's permissions: a contractor finds the unit by its
    /// QR code, an all-access user by Bluetooth or QR code, any other user by Bluetooth.
    /// </summary>
    public class TestLockDashboardCommand : DashboardCommand
    {
        /// <summary>
        /// Source of the signed-in user's security configuration, read again on each tap, so the
        /// chosen screen follows the current permissions.
        /// </summary>
        private readonly IAppContext _appContext;

        public TestLockDashboardCommand(ILogService logService, IDialogManager dialogManager, IAppContext appContext)
            : base(logService, dialogManager)
        {
            _appContext = appContext;
        }

        public override string Image => "dashboard_testlock";

        public override string Label => Strings.Dashboard.TestLock;

        protected override void DoCommand()
        {
            var permissions = _appContext.SecurityConfig.Permissions;
            // The contractor check comes first, so a user holding both permissions gets the QR
            // scan screen; a user with neither, or with no permissions at all, gets the Bluetooth
            // list.
            if (permissions.Any(permission => permission.Type == PermissionType.Contractor))
                NavigateTo<QrScanViewModel>();
            else if (permissions.Any(permission => permission.Type == PermissionType.INSTALLJOB_MASTER))
                NavigateTo<TestLockAndQRListViewModel>();
            else
                NavigateTo<TestLockListViewModel>();
        }
    }

    /// <summary>
    /// Starts the manufacturer test at its own QR scan screen, with no permission check.
    /// </summary>
    public class ManufacturerTestDashboardCommand : DashboardCommand
    {
        public ManufacturerTestDashboardCommand(ILogService logService, IDialogManager dialogManager)
            : base(logService, dialogManager)
        {
        }

        public override string Image => "dashboard_manufacturertest";

        public override string Label => Strings.Dashboard.ManufacturerTest;

        protected override void DoCommand()
        {
            NavigateTo<ManufacturerTestQrScanViewModel>();
        }
    }

    /// <summary>
    /// Opens the configured update page in the browser.
    /// </summary>
    public class UpdateAppDashboardCommand : DashboardCommand
    {
        private readonly IAppSettings _appSettings;
        private readonly IPhoneHardwareService _phoneHardwareService;

        public UpdateAppDashboardCommand(ILogService logService, IDialogManager dialogManager, IAppSettings appSettings,
            IPhoneHardwareService phoneHardwareService)
            : base(logService, dialogManager)
        {
            _appSettings = appSettings;
            _phoneHardwareService = phoneHardwareService;
        }

        public override string Image => "dashboard_updateapp";

        public override string Label => Strings.Dashboard.UpdateApp;

        protected override void DoCommand()
        {
            // The URL is read from settings on each tap, so a changed setting takes effect without
            // creating a new command.
            _phoneHardwareService.OpenWebPage(_appSettings.UpdateURL);
        }
    }

    /// <summary>
    /// Logs out; MainViewModel follows the LoggedOut event back to the login screen.
    /// </summary>
    public class LogoutDashboardCommand : DashboardCommand
    {
        private readonly ILoginService _loginService;

        public LogoutDashboardCommand(ILogService logService, IDialogManager dialogManager, ILoginService loginService)
            : base(logService, dialogManager)
        {
            _loginService = loginService;
        }

        public override string Image => "dashboard_logout";

        public override string Label => Strings.Dashboard.Logout;

        protected override async void DoCommand()
        {
            // async void: the tap handler returns before the logout finishes, and nothing here
            // navigates afterwards.
            await LoadAsync(cancellationToken => _loginService.LogoutAsync(cancellationToken));
        }
    }
}
