/*
 * Runs a dashboard for one unit, identified by a Bluetooth address and an optional QR code passed
 * at navigation. When shown, it loads the unit key without cache and asks the units manager to
 * check the unit. If the result has an id, it loads that unit's settings presets, then scans for
 * the unit. CreateDashboardCommands builds every command, connects the unit-based ones to the
 * current key and to enable rules, and puts on the dashboard only those enabled at build time.
 * IsBusy is true while any tracked command is busy, and most enable rules check this.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services.Context;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.DahboardCommands;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using InstallApp.CoreNew.ViewModels.Messages;
using Plugin.Media;
using Version = System.Version;

namespace InstallApp.CoreNew.ViewModels.TestLock
{
	public class TestLockDashboardViewModel : BaseUnitDashboardViewModel
	{
		private readonly IUnitsManager _unitsManager;

		private string _bluetoothAddress;
				
		private ReadLogsOnlineDashboardCommand _readLogsOnlineDashboardCommand;

		private DashboardCommand _openDashboardCommand;
		private DashboardCommand _lockDashboardCommand;
		private DashboardCommand _changeHwTypeDashboardCommand;
		private DashboardCommand _manageLedsDashboardCommand;
		private DashboardCommand _dfuUpdateDashboardCommand;

		private string _qrCode;

		private ConfigureOnlineDashboardCommand _configureOnlineDashboardCommand;
		private ConfigureLeOnlyDashboardCommand _makeLE;
		private ConfigureDualDashboardCommand _makeDual;

		public Unit Unit { get; set; }
		public UnitSettingsPreset[] UnitSettingsPresets { get; set; }
		public TestLockDashboardViewModel (ILogService logService, IDialogManager dialogManager, 
			IUnitsManager unitsManager, IAppContext appContext, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService) : base(logService, dialogManager, talvatroUnitDiscoveryService, appContext)
		{
			_unitsManager = unitsManager;
		}

		/// <summary>
		/// Item1 is the Bluetooth address and Item2 is the QR code, which may be null.
		/// </summary>
		protected override Type ParameterType => typeof(Tuple<string,string>);
		protected override System.Resources.ResourceManager ResourceManager => Strings.TestLock.ResourceManager;

		public override string Title => string.Format(Strings.TestLock.DashboardTitle, _bluetoothAddress);

		public override bool HasUnit => !string.IsNullOrEmpty (BluetoothAddress);
		public override string BluetoothAddress { 
			get { return _bluetoothAddress; }
		}
		public string QRCode { get { return _qrCode; } }

		/// <summary>
		/// The getter ignores the base value and reports only tracked command activity. The setter
		/// still writes the base value.
		/// </summary>
		public override bool IsBusy
		{
			get { return IsPerformingUnitCommunication; }
			protected set { base.IsBusy = value; }
		}

		private bool IsPerformingUnitCommunication
		{
			get
			{
				// The null-conditional checks let this run before the fields are assigned, and an
				// unset command counts as idle. The read-status and lock-settings commands are not
				// tracked here.
				return _openDashboardCommand?.IsBusy == true ||
				       _lockDashboardCommand?.IsBusy == true ||
				       _readLogsOnlineDashboardCommand?.IsBusy == true ||
				       _changeHwTypeDashboardCommand?.IsBusy == true ||
						_manageLedsDashboardCommand?.IsBusy == true ||
						_dfuUpdateDashboardCommand?.IsBusy == true ||
						_configureOnlineDashboardCommand?.IsBusy == true ||
						_makeLE?.IsBusy == true ||
						_makeDual?.IsBusy == true;
			}
		}

		protected override async Task<UnitKey> LoadKeyAsync (CancellationToken cancellationToken, bool useCache)
		{
			return await _unitsManager.GetKeyForDetachedUnitAsync(cancellationToken, BluetoothAddress, useCache);
		}

		protected async Task<Unit> CheckUnitAsync (CancellationToken cancellationToken)
		{
			return await _unitsManager.CheckUnitToBeMountedAsync (cancellationToken, BluetoothAddress);
		}

		protected override void CreateDashboardCommands ()
		{
            // Commands are collected in a local list first, so the filter at the end decides which
            // ones reach the dashboard.
            DashboardCommands.Clear();
            var list = new ObservableCollection<DashboardCommand>();

			_openDashboardCommand = Get<OpenOnlineDashboardCommand>();
			list.Add(_openDashboardCommand);

			_readLogsOnlineDashboardCommand = Get<ReadLogsOnlineDashboardCommand>();
			list.Add(_readLogsOnlineDashboardCommand);

			_lockDashboardCommand = Get<LockOnlineDashboardCommand>();
			list.Add(_lockDashboardCommand);

		    list.Add(Get<ReadStatusDashboardCommand>());

			var dfuUpdateDashboardCommand = Get<DFUUpdateDetachedUnitDashboardCommand>();
            // The DFU command reads the address through a callback and reloads the key or rescans
            // through factories, so it works with values current when it runs.
            dfuUpdateDashboardCommand.BluetoothAddressProvider = () => BluetoothAddress;
			dfuUpdateDashboardCommand.ReloadKeyTaskFactory = ReloadKeyAsync;
			dfuUpdateDashboardCommand.RescanForUnitTaskFactory = ScanForUnitAsync;
			dfuUpdateDashboardCommand.IsEnabledFunc = () => !IsPerformingUnitCommunication;
			_dfuUpdateDashboardCommand = dfuUpdateDashboardCommand;
			list.Add(_dfuUpdateDashboardCommand);

			_changeHwTypeDashboardCommand = Get<ChangeHWTypeDashboardCommand>();
			list.Add(_changeHwTypeDashboardCommand);

			_manageLedsDashboardCommand = Get<ManageLedsDashboardCommand>();
			list.Add(_manageLedsDashboardCommand);

			_configureOnlineDashboardCommand = Get<ConfigureOnlineDashboardCommand>();
			list.Add(_configureOnlineDashboardCommand);

		    var lockSettingsCommand = Get<LockSettingsDashboardCommandNoQRCode>();
		    lockSettingsCommand.UnitSettingsPresets = UnitSettingsPresets;
		    list.Add(lockSettingsCommand);

		    // Both configure commands share one Unit object that holds only the address captured
		    // at build time.
		    var unit = new Unit {BluetoothAddress = BluetoothAddress};
		    _makeLE = Get<ConfigureLeOnlyDashboardCommand>();
		    _makeLE.UnitProvider = () => unit;
		    _makeLE.ReloadKeyTaskFactory = ReloadKeyAsync;
		    _makeLE.RescanForUnitTaskFactory = ScanForUnitAsync;
		    // No install job applies on this screen, so both job providers return null.
		    _makeLE.InstallJobAddressIdProvider = () => null;
		    _makeLE.InstallJobIdProvider = () => null;
		    list.Add(_makeLE);
		    
			_makeDual = Get<ConfigureDualDashboardCommand>();
			_makeDual.UnitProvider = () => unit;
			_makeDual.ReloadKeyTaskFactory = ReloadKeyAsync;
			_makeDual.RescanForUnitTaskFactory = ScanForUnitAsync;
			_makeDual.InstallJobAddressIdProvider = () => null;
			_makeDual.InstallJobIdProvider = () => null;
			list.Add(_makeDual);

            // assigning unit-based commands
        foreach (var command in list.Where((command => command is UnitOperationDashboardCommand))
			)
            {
				var unitCommand = ((UnitOperationDashboardCommand)command);
				// The key is copied as it is at build time rather than read on demand.
				unitCommand.UnitKey = Key;

			    if (!(unitCommand is DFUUpdateDashboardCommand))
			        unitCommand.IsEnabledFunc = () =>
			            UnitWasDiscovered && !IsPerformingUnitCommunication;
            }
		    // These assignments come after the loop and replace its general rule. The lock command
		    // also requires the key to report IsLockable.
		    _lockDashboardCommand.IsEnabledFunc = () =>
		        UnitWasDiscovered && !IsPerformingUnitCommunication && Key?.IsLockable == true;
		    _configureOnlineDashboardCommand.IsEnabledFunc = () =>
		        UnitWasDiscovered && !IsPerformingUnitCommunication;
		    // This is enabled only for software versions strictly between 4.00 and 4.50: 4.20
		    // passes, while 4.00 and 4.50 fail. A null key or version makes the comparison null,
		    // and null > 0 is false, so the command stays disabled.
		    _makeDual.IsEnabledFunc = () =>
		        _makeDual.UnitKey?.SoftwareVersion?.CompareTo(new Version("4.00")) > 0 && _makeDual.UnitKey?.SoftwareVersion?.CompareTo(new Version("4.50")) < 0 &&
		        UnitWasDiscovered && !IsPerformingUnitCommunication;
		    _makeLE.IsEnabledFunc = () =>
		        _makeLE.UnitKey?.SoftwareVersion?.CompareTo(new Version("4.00")) > 0 && _makeLE.UnitKey?.SoftwareVersion?.CompareTo(new Version("4.50")) < 0 &&
		        UnitWasDiscovered && !IsPerformingUnitCommunication;

		    // QR-based commands receive the QR code and the address as values, and QRCode is null
		    // when no QR code was passed.
		    foreach (var command in list.Where((command => command is OnlineByQrDashboardCommand))
                )
		    {
		        ((OnlineByQrDashboardCommand) command).QR = QRCode;
		        ((OnlineByQrDashboardCommand) command).BluetoothAddress = BluetoothAddress;
		    }            
		    
		    // adding all needed
			foreach (var command in list.Where((command => command.IsEnabled)))
            {
				DashboardCommands.Add (command);
			}
		}
        
		protected override void OnFailedToDiscoverUnit()
		{
			base.OnFailedToDiscoverUnit();

		    // The failure dialog appears only when a QR code was passed, and it is not awaited.
		    if (QRCode != null)
		        DialogManager.ShowYesNoQuestionAsync(Errors.FailedToFindUnitTitle,
		            Errors.FailedToFindUnitContent, Strings.Shared.Ok);
		}

		protected override void OnNavigatedToAsync (object parameter)
		{
			base.OnNavigatedToAsync (parameter);
			// A parameter of any other type leaves both fields null, which makes HasUnit false.
			_bluetoothAddress = (parameter as Tuple<string, string>)?.Item1;
			_qrCode = (parameter as Tuple<string, string>)?.Item2;
		}
        
		public async override void OnShownAsync ()
		{
			base.OnShownAsync ();

		    // The steps run in order: key, server check, presets, then scan. A cancellation or
		    // server error skips the remaining steps without a message.
		    try
		    {
		        await LoadAsync(GetKeyNoCacheAsync, useCache: false, doNotNotifyLoading: true);
                
		        Unit = await CheckUnitAsync(CancellationToken);
		        // Unit may be null or have no id, and in that case UnitSettingsPresets keeps its
		        // previous value.
		        if (Unit?.Id != null)
		        {
		            UnitSettingsPresets = await _unitsManager.GetPresetsAsync(CancellationToken, Unit.Id.Value);
		        }

		        await LoadAsync(ScanForUnitAsync, useCache: false,
		            doNotNotifyLoading: true);
		    }
		    catch (TaskCanceledException)
		    {
                // NOTE: When task is canceled
            }
		    catch (ServerException)
		    {
		        // NOTE: Too bad, no unit
            }
		}
        
		protected async override void OnStarting()
		{
			base.OnStarting();			
		}
        
	}
}
