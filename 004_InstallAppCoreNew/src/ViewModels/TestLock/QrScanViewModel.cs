/*
 * Runs a QR scan from a command and fills the OnlineByQr dashboard commands (open, lock and
 * configure) with the scanned unit's address and code. Contractors also get a lock-settings
 * command. Every other user has the open command run automatically once a code is attached. Each
 * scan starts from NoQr. A failed lookup ends in Error with the commands cleared. BluetoothAddress
 * shows either the unit address or a QRScan status text, and the same value is copied to the
 * commands as their address.
 */
using System;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Context;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Server;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels.Dashboard;
using InstallApp.CoreNew.ViewModels.DahboardCommands;
using InstallApp.CoreNew.Services.QR;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Strings;


namespace InstallApp.CoreNew.ViewModels.TestLock
{
    /// <summary>
    /// QRScan ViewModel.
    /// </summary>
    public class QrScanViewModel : BaseDashboardViewModel
    {
        /// <summary>
        /// The application context.
        /// </summary>
        readonly IAppContext _appContext;

        /// <summary>
        /// The QR scanner.
        /// </summary>
        readonly IQRScanner _qrScanner;

        /// <summary>
        /// Units manager.
        /// </summary>
        readonly IUnitsManager _unitsManager;
        /// <summary>
        /// Either a unit address or one of the QRScan status texts; only a unit address is shared
        /// with the commands as their address.
        /// </summary>
        string _bluetoothAddress;
        /// <summary>
        /// Assigned in CreateDashboardCommands and executed directly after a lookup, so it must
        /// exist before ParceCodeAsync runs.
        /// </summary>
        private DashboardCommand _openOnlineByQrDashboardCommand;

        /// <summary>
        /// Created on first access by ScanCommand and reused afterwards.
        /// </summary>
        CoreCommand _scanCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="QrScanViewModel"/> class.
        /// </summary>
        /// <param name="logService">Log service.</param>
        /// <param name="dialogManager">Dialog manager.</param>
        public QrScanViewModel(ILogService logService, IDialogManager dialogManager, IQRScanner qrScanner, IAppContext appContext, IUnitsManager unitsNamager)
            : base(logService, dialogManager)
        {
            _qrScanner = qrScanner;
            _appContext = appContext;
            _unitsManager = unitsNamager;

            // Clears whatever OnlineByQr commands the list holds when the constructor runs.
            SetEmpty();
        }

        protected override ResourceManager ResourceManager => QRScan.ResourceManager;

        public override string Title => QRScan.Title;

        public string BluetoothAddress
        {
            get { return _bluetoothAddress; }
            set
            {
                _bluetoothAddress = value;
                RaisePropertyChanged(nameof(BluetoothAddress));
            }
        }

        public CoreCommand ScanCommand => _scanCommand ?? (_scanCommand = new CoreCommand(Scan));

        protected override void CreateDashboardCommands()
        {
            // Kept in a field as well as in the list so ParceCodeAsync can run it without
            // searching the list.
            _openOnlineByQrDashboardCommand = Get<InstallApp.CoreNew.ViewModels.DahboardCommands.OpenOnlineByQrDashboardCommand>();
            DashboardCommands.Add(_openOnlineByQrDashboardCommand);
            DashboardCommands.Add(Get<InstallApp.CoreNew.ViewModels.DahboardCommands.LockOnlineByQrDashboardCommand>());
            DashboardCommands.Add(Get<InstallApp.CoreNew.ViewModels.DahboardCommands.ConfigureOnlineByQrDashboardCommand>());
            // The same Contractor test decides in ParceCodeAsync that these users are not sent on
            // automatically.
            if (_appContext.SecurityConfig.Permissions.Any(
                permission => permission.Type == PermissionType.Contractor))
            {
                DashboardCommands.Add(Get<InstallApp.CoreNew.ViewModels.DahboardCommands.LockSettingsDashboardCommand>());
            }
        }

        /// <summary>
        /// Resets to "no QR" and clears the address and code on every OnlineByQr command, then
        /// refreshes their enabled state.
        /// </summary>
        private void SetEmpty()
        {
            BluetoothAddress = QRScan.NoQr;
            foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
            {
                ((OnlineByQrDashboardCommand) dashboardCommand).BluetoothAddress = "";
                ((OnlineByQrDashboardCommand) dashboardCommand).QR = "";
                dashboardCommand.RaiseIsEnabledChanged();
            }
        }

        /// <summary>
        /// Used only on the fallback lookup path in ParceCodeAsync.
        /// </summary>
        private void SetUnknown()
        {
            BluetoothAddress = QRScan.Unknown;
            foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
            {
                ((OnlineByQrDashboardCommand)dashboardCommand).BluetoothAddress = "";
                ((OnlineByQrDashboardCommand) dashboardCommand).QR = "";
                dashboardCommand.RaiseIsEnabledChanged();
            }
        }

        private void SetError()
        {
            BluetoothAddress = QRScan.Error;
            foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
            {
                ((OnlineByQrDashboardCommand) dashboardCommand).BluetoothAddress = "";
                ((OnlineByQrDashboardCommand) dashboardCommand).QR = "";
                dashboardCommand.RaiseIsEnabledChanged();
            }
        }

        /// <summary>
        /// Every press first resets to NoQr; a null or empty code ends back in NoQr, and no lookup
        /// is made.
        /// </summary>
        private async void Scan()
        {
            SetEmpty();
            string code = await _qrScanner.ScanAsync(CancellationToken.None);
            if (!string.IsNullOrEmpty(code))
            {
                await ParceCodeAsync(code);
            }
            else
            {
                SetEmpty();
            }
        }

        /// <summary>
        /// Resolves the scanned code to a unit. The unit's address goes to every OnlineByQr
        /// command, and the raw code is attached afterwards; a failed lookup leaves them without an
        /// address.
        /// </summary>
        private async Task ParceCodeAsync(string code)
        {
            try
            {
                try
                {
                    // A null unit gives a null address, and every OnlineByQr command then receives
                    // that null.
                    var unit = await _unitsManager.CheckUnitByQrCodeAsync(CancellationToken.None, code);
                    BluetoothAddress = unit?.BluetoothAddress;
                    foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
                    {
                        ((OnlineByQrDashboardCommand) dashboardCommand).BluetoothAddress = _bluetoothAddress;
                    }
                }
                catch
                {
                    // Returning here skips attaching the code and the automatic open, so after a
                    // failed lookup the commands keep the empty address and code that SetError
                    // gave them.
                    SetError();
                    return;
                }

                // Re-applies the current field value to the commands after the inner try.
                foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
                {
                    ((OnlineByQrDashboardCommand)dashboardCommand).BluetoothAddress = _bluetoothAddress;
                }
            }
            catch (Exception)
            {
                // Reached only when code after the inner catch throws; the lookup is then retried
                // through LoadAsync with its cancellation token, showing Unknown meanwhile.
                SetUnknown();
                await LoadAsync(async (cancellationToken) =>
                {
                    try
                    {
                        var unit = await _unitsManager.CheckUnitByQrCodeAsync(cancellationToken, code);
                        BluetoothAddress = unit?.BluetoothAddress;
                        foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
                        {
                            ((OnlineByQrDashboardCommand) dashboardCommand).BluetoothAddress = _bluetoothAddress;
                        }
                    }
                    catch
                    {
                        SetError();
                    }
                });
            }

            // Also reached after the fallback path, even when that path ended in SetError, so the
            // commands can hold a code without an address.
            foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
            {
                ((OnlineByQrDashboardCommand) dashboardCommand).QR = code;
                dashboardCommand.RaiseIsEnabledChanged();
            }

            // As with the other contractor check, an empty permission list counts as
            // non-contractor, so the open command runs for such users.
            if (_appContext.SecurityConfig.Permissions.All(
                    permission => permission.Type != PermissionType.Contractor))
            {
                // Relies on CreateDashboardCommands having assigned this field.
                _openOnlineByQrDashboardCommand.Command.Execute(null);
            }
        }
    }
}
