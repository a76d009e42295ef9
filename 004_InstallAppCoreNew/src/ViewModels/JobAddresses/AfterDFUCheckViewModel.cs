/*
 * Runs the after-DFU check screen for one job address and Bluetooth address, both passed in at
 * navigation. Setting JobAddress loads the unit key and scans for the unit. The user then tests
 * opening the door and, on lockable units, locking it, both through the command executor. Each
 * test sets outcome flags that choose what the view shows next: open, then lock or dashboard, with
 * a retry label and info on failure. Job-address change events and busy changes are handled from
 * construction until the screen is left by back or dashboard.
 */
using System;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services.Context;
using GalsaNix.Services.Exceptions;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.ServerLogs;
using MvvmCross.Core.ViewModels;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.LinkedAddressesManagement;
using InstallApp.CoreNew.ViewModels.TestLock;

namespace InstallApp.CoreNew.ViewModels.JobAddresses
{
	public class AfterDFUCheckViewModel : BaseUnitDashboardViewModel
	{
		private readonly IJobsService _jobsService;
		private readonly ILinkedAddressesManager _linkedAddressesManager;
		private readonly ITalvatroServerLogService _talvatroServerLogService;
		/// <summary>
		/// Captured in the constructor; UpdateJobAddress schedules JobAddress assignments on it so
		/// event-driven updates run on the constructor's synchronization context.
		/// </summary>
		private readonly TaskScheduler _taskScheduler;
		private readonly IUnitsManager _unitsManager;
		private readonly ITalvatroCommandExecutor TalvatroCommandExecutor;
		
		/// <summary>
		/// Button label; a failed open replaces it with the TryAgain text, and no shown path sets
		/// it back.
		/// </summary>
		public string TestOpen { get; set; } = Strings.Wizard.TestOpen;
		public string TestLock { get; set; } = Strings.Wizard.TestLock;

		public AfterDFUCheckViewModel(ILogService logService, IDialogManager dialogManager, IUnitsManager unitsManager,
			IJobsService jobsService, IAppContext appContext, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService, ILinkedAddressesManager linkedAddressesManager,
			ITalvatroServerLogService talvatroServerLogService, ITalvatroCommandExecutor talvatroCommandExecutor)
			: base(logService, dialogManager, talvatroUnitDiscoveryService, appContext)
		{
			_unitsManager = unitsManager;
			_jobsService = jobsService;
			_linkedAddressesManager = linkedAddressesManager;
			_talvatroServerLogService = talvatroServerLogService;

			_jobsService.InstallJobAddressChanged += JobsService_InstallJobAddressChanged;
			// FromCurrentSynchronizationContext throws InvalidOperationException when the
			// constructing thread has no synchronization context.
			_taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
			TalvatroCommandExecutor = talvatroCommandExecutor;

			// Start state: only the open test is offered.
			ShouldShowOpen = true;

			IsBusyChanged += AfterDFUCheckViewModel_IsBusyChanged;
		}

		protected override ResourceManager ResourceManager => Strings.JobAddress.ResourceManager;

		private CoreCommand _testOpenCommand;
		private CoreCommand _testLockCommand;
		private CoreCommand _goToDashboardCommand;
		private CoreCommand _showInfoCommand;

		/// <summary>
		/// With JobAddress Id 12 the title is Strings.JobAddress.Title formatted with 12; without a
		/// job address it falls back to the Bluetooth address.
		/// </summary>
		public override string Title => JobAddress != null ? string.Format(Strings.JobAddress.Title, JobAddress.Id) : BluetoothAddress;



		/// <summary>
		/// The can-execute check is always true, because HasUnit is overridden to return true.
		/// </summary>
		public CoreCommand TestOpenCommand => _testOpenCommand ?? (_testOpenCommand = new CoreCommand(PerformTestOpenAsync, () => HasUnit));

		/// <summary>
		/// Sends the key's first OpenDoor command. On success the lock test comes next for lockable
		/// keys, otherwise the dashboard. Any exception shows the failure state and info instead,
		/// and IsBusy is cleared on both paths.
		/// </summary>
		private async void PerformTestOpenAsync()
		{
			IsBusy = true;
			try
			{
				await TalvatroCommandExecutor.ExecuteCommandsAsync(CancellationToken, Key, Key.Commands.FirstOrDefault(command => command.CommandType == TalvatroServerCommandType.OpenDoor));
				ShowOpenSuccessful = true;
				ShowOpenFailed = false;

				ShouldShowOpen = false;

				ShowDashboardInfo = false;

				// IsLockable is compared with true, so null and false both lead straight to the
				// dashboard.
				if (Key.IsLockable == true)
				{
					ShouldShowLock = true;
				}
				else
				{
					ShowDashboard = true;
				}
			}
			catch (Exception)
			{
				ShowOpenFailed = true;
				ShowDashboardInfo = true;
				TestOpen = Strings.JobAddress.TryAgain;
			}


			IsBusy = false;
			// The outcome flags have private setters that raise no notification, so this single
			// refresh is what makes the view see them.
			this.RaiseAllPropertiesChanged();
		}

		private void AfterDFUCheckViewModel_IsBusyChanged(object sender, EventArgs e)
		{
			// Both in-progress flags mirror IsBusy, so the open and lock tests show progress
			// together.
			IsOpenInProgress = IsBusy;
			IsLockInProgress = IsBusy;

			RaisePropertyChanged("AfterDFUCheckViewModel_IsBusyChanged");
			RaisePropertyChanged(() => IsOpenInProgress);
			RaisePropertyChanged(() => IsLockInProgress);
		}


		public CoreCommand TestLockCommand => _testLockCommand ?? (_testLockCommand = new CoreCommand(PerformTestLockAsync, () => HasUnit));

		/// <summary>
		/// Same pattern as the open test, using the first LockDoor command; success hides both
		/// tests and shows the dashboard.
		/// </summary>
		private async void PerformTestLockAsync()
		{
			IsBusy = true;
			try
			{
				await  TalvatroCommandExecutor.ExecuteCommandsAsync(CancellationToken, Key, Key.Commands.FirstOrDefault(command => command.CommandType == TalvatroServerCommandType.LockDoor));
				ShowLockSuccessful = true;
				ShowLockFailed = false;

				ShouldShowOpen = false;
				ShouldShowLock = false;

				ShowDashboardInfo = false;

				ShowDashboard = true;
			}
			catch (Exception)
			{
				ShowLockFailed = true;
				ShowDashboardInfo = true;
				TestLock = Strings.JobAddress.TryAgain;
			}
			IsBusy = false;
			this.RaiseAllPropertiesChanged();
		}



		public CoreCommand GoToDashboardCommand => _goToDashboardCommand ?? (_goToDashboardCommand = new CoreCommand(GoToDashboard, () => HasUnit));

		/// <summary>
		/// Detaches the same two handlers as OnBackPressed before closing, so the jobs service no
		/// longer calls into this screen.
		/// </summary>
		private void GoToDashboard()
		{
			_jobsService.InstallJobAddressChanged -= JobsService_InstallJobAddressChanged;
			IsBusyChanged -= AfterDFUCheckViewModel_IsBusyChanged;
			Close(this);
		}



		public CoreCommand ShowInfoCommand => _showInfoCommand ?? (_showInfoCommand = new CoreCommand(ShowInfo, () => HasUnit));

		private void ShowInfo()
		{
			DialogManager.ShowDialogWithTitle(Strings.JobAddress.SuggestionsWithRepeatedFailText, Strings.JobAddress.SuggestionsWithRepeatedFailTitle);
		}

		private InstallJobAddress _jobAddress;
		/// <summary>
		/// Every assignment, even of the same object, raises the dependent properties and starts a
		/// new key load and scan through OnInstallJobAddressChanged.
		/// </summary>
		public InstallJobAddress JobAddress
		{
			get { return _jobAddress; }
			set
			{
				_jobAddress = value;
				RaisePropertyChanged();
				RaisePropertyChanged(() => Title);
				RaisePropertyChanged(() => HasUnit);
				RaisePropertyChanged(() => BluetoothAddress);

				OnInstallJobAddressChanged();
			}
		}

		/// <summary>
		/// Prefers the unit type on the job address's unit and falls back to the loaded key's type.
		/// </summary>
		public UnitType? UnitType => JobAddress?.Address?.Unit?.UnitType ?? Key.UnitType;



		public bool ShouldShowOpen { get; private set; }
		public bool ShouldShowLock { get; private set; }
		public bool IsOpenInProgress { get; private set; }
		public bool IsLockInProgress { get; private set; }
		public bool ShowOpenSuccessful { get; private set; }
		public bool ShowLockSuccessful { get; private set; }
		public bool ShowOpenFailed { get; private set; }
		public bool ShowLockFailed { get; private set; }
		public bool ShowDashboardInfo { get; private set; }
		public bool ShowDashboard { get; private set; }



		/// <summary>
		/// Item1 is the job address and Item2 the Bluetooth address.
		/// </summary>
		protected override Type ParameterType => typeof(Tuple<InstallJobAddress, string>);

		private string _bluetoothAddress;
		public override string BluetoothAddress => _bluetoothAddress;
		public override bool HasUnit => true;

		/// <summary>
		/// The key is loaded before the scan, and UnitType is raised last because its fallback
		/// reads the freshly loaded key.
		/// </summary>
		private async void OnInstallJobAddressChanged()
		{
			await LoadAsync(GetKeyAsync);

			await LoadAsync(ScanForUnitAsync);

			RaisePropertyChanged(() => UnitType);
		}

		protected override void OnNavigatedToAsync(object parameter)
		{
			base.OnNavigatedToAsync(parameter);
			// The Bluetooth address is stored first because the JobAddress setter starts a key
			// load that reads _bluetoothAddress.
			_bluetoothAddress = (parameter as Tuple<InstallJobAddress, string>).Item2;
			JobAddress = (parameter as Tuple<InstallJobAddress, string>).Item1;
		}


		/// <summary>
		/// With a job address, looks up the unit's key by Bluetooth address and job address Id,
		/// honouring useCache. Without one, it asks for a detached unit's key and always passes
		/// false for the cache flag.
		/// </summary>
		protected override Task<UnitKey> LoadKeyAsync(CancellationToken cancellationToken, bool useCache)
		{
		    return JobAddress != null 
                ? _unitsManager.GetKeyForUnitAsync(cancellationToken, _bluetoothAddress, JobAddress.Id, useCache) 
                : _unitsManager.GetKeyForDetachedUnitAsync(cancellationToken, BluetoothAddress, false);
		}

		/// <summary>
		/// For an event about another address, or when none is held yet, fetches that address by Id
		/// and shows it. For the current address, waits 500 ms and applies the event's own object.
		/// Either way the screen reloads key and scan.
		/// </summary>
		private async void JobsService_InstallJobAddressChanged(object sender, InstallJobAddressChangedEventArgs e)
		{
			if (JobAddress == null || e.InstallJobAddress.Id != JobAddress.Id)
			{
				var jobAddress = await _jobsService.GetJobAddressAsync(e.InstallJobAddress.Id, CancellationToken.None);
				await UpdateJobAddress(jobAddress);
			}
			else
			{
				await Task.Delay(500);
				await UpdateJobAddress(e.InstallJobAddress);
			}
		}

		private Task UpdateJobAddress(InstallJobAddress jobAddress)
		{
			// Runs the setter on the captured scheduler so the property change and the reload it
			// starts happen on the UI context.
			return Task.Factory.StartNew(() => JobAddress = jobAddress, CancellationToken.None, TaskCreationOptions.None, _taskScheduler);
		}

		/// <summary>
		/// On return to the screen, and only when a job address and key already exist, reloads the
		/// key bypassing the cache and scans again.
		/// </summary>
		public override async void OnShownAsync()
		{
			base.OnShownAsync();
			if (JobAddress != null && Key != null)
			{
				await LoadAsync(GetKeyNoCacheAsync);
				await LoadAsync(ScanForUnitAsync);
			}
		}

		public override bool OnBackPressed()
		{
			// Both handlers were attached in the constructor and are detached when leaving the
			// screen, either by back navigation or via the dashboard command.
			_jobsService.InstallJobAddressChanged -= JobsService_InstallJobAddressChanged;
			IsBusyChanged -= AfterDFUCheckViewModel_IsBusyChanged;
			return base.OnBackPressed();
		}

		/// <summary>
		/// Adds no dashboard commands for this screen.
		/// </summary>
		protected override void CreateDashboardCommands()
		{
		}
	}
}
