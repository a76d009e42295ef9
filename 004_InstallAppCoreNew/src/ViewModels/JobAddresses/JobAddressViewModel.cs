/*
 * Drives the dashboard for one install job address. On navigation it takes the address as its
 * parameter, then loads the unit key, scans for the unit and may offer a firmware update through
 * an external DFU module. It builds the dashboard command list from the address type, status and
 * unit capabilities. Jobs-service and linked-address events refresh the address, and updates are
 * marshalled onto the synchronization context captured at construction. The busy flags of the
 * stored commands gate the wizard and most other commands, and OnBackPressed removes the event
 * subscriptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services;
using GalsaNix.Services.Context;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Services.Session;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.LinkedAddressesManagement;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.DahboardCommands;
using InstallApp.CoreNew.ViewModels.TestLock;
using InstallApp.CoreNew.ViewModels.Wizard.MaintainWizard;
using InstallApp.CoreNew.ViewModels.Wizard.MountWizard;
using InstallApp.CoreNew.ViewModels.Wizard.UnmountWizard;

namespace InstallApp.CoreNew.ViewModels.JobAddresses
{
    /// <summary>
    /// Command fields stay null until CreateDashboardCommands assigns them; the busy checks read
    /// them through null-conditional access, so an unassigned command counts as idle.
    /// </summary>
    public class JobAddressViewModel : BaseUnitDashboardViewModel
    {
        private readonly IJobsService _jobsService;
        private readonly ILinkedAddressesManager _linkedAddressesManager;
        private readonly ITalvatroServerLogService _talvatroServerLogService;
        private readonly IExternalDFUService _externalDFUService;
        private readonly ISessionManager _sessionManager;
        private readonly IHostProvider _hostProvider;

        /// <summary>
        /// Captured once in the constructor; UpdateJobAddress and the linked-address refresh post
        /// their work through it so property changes and command rebuilds run on that context.
        /// </summary>
        private readonly TaskScheduler _taskScheduler;
        private readonly IUnitsManager _unitsManager;
        private InstallJobAddress _jobAddress;
        private DashboardCommand _openDashboardCommand;
        private DashboardCommand _lockDashboardCommand;
        private DashboardCommand _configureLeOnlyDashboardCommand;
        private DashboardCommand _configureDualDashboardCommand;
        private DashboardCommand _changeHWTypeDashboardCommand;
        private DashboardCommand _manageLedsDashboardCommand;
        private DashboardCommand _dfuUpdateDashboardCommand;
        private DashboardCommand _cancelDashboardCommand;
        private DashboardCommand _restoreDashboardCommand;
        private CoreCommand _startWizardCommand;
        /// <summary>
        /// Reset on each navigation and set at the start of PromptDFU, so the firmware prompt is
        /// attempted at most once per navigation even though JobAddress may be replaced several
        /// times.
        /// </summary>
        private bool dfuHasBeenPrompted;

        public JobAddressViewModel(ILogService logService,
            IDialogManager dialogManager,
            IUnitsManager unitsManager,
            IJobsService jobsService,
            IAppContext appContext,
            ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            ILinkedAddressesManager linkedAddressesManager,
            ITalvatroServerLogService talvatroServerLogService,
            IExternalDFUService externalDFUService,
            ISessionManager sessionManager,
            IHostProvider hostProvider) : base(logService, dialogManager, talvatroUnitDiscoveryService, appContext)
        {
            _unitsManager = unitsManager;
            _jobsService = jobsService;
            _linkedAddressesManager = linkedAddressesManager;
            _talvatroServerLogService = talvatroServerLogService;
            _externalDFUService = externalDFUService;
            _sessionManager = sessionManager;
            _hostProvider = hostProvider;

            // Done before this instance subscribes its own handler, so the reset cannot drop the
            // subscription added on the next line.
            jobsService.ResetIJAChangedHandler();
            jobsService.InstallJobAddressChanged += JobsService_InstallJobAddressChanged;

            _linkedAddressesManager.RelationsChanged += LinkedAddressesManager_RelationsChanged;
            
            // FromCurrentSynchronizationContext throws InvalidOperationException when the calling
            // thread has no synchronization context, so the view model must be built on such a
            // thread.
            _taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }

        protected override ResourceManager ResourceManager => Strings.JobAddress.ResourceManager;

        public override string Title => string.Format(Strings.JobAddress.Title, JobAddress.Id);

        /// <summary>
        /// The setter raises notifications for the derived properties and then calls
        /// OnInstallJobAddressChanged. That method is async void, so the setter returns before the
        /// key load and the unit scan finish.
        /// </summary>
        public InstallJobAddress JobAddress
        {
            get => _jobAddress;
            set
            {
                _jobAddress = value;
                RaisePropertyChanged(nameof(JobAddress));
                RaisePropertyChanged(() => Title);
                RaisePropertyChanged(() => HasUnit);
                RaisePropertyChanged(() => BluetoothAddress);
                RaisePropertyChanged(() => IsNew);
                RaisePropertyChanged(() => IsCancelled);
                RaisePropertyChanged(() => IsCompleted);
                RaisePropertyChanged(() => IsInInvalidState);
                RaisePropertyChanged(() => HasWizard);
                RaisePropertyChanged(() => WizardButtonName);
                RaisePropertyChanged(() => CanStartWizard);
                OnInstallJobAddressChanged();
            }
        }

        protected override Type ParameterType => typeof(InstallJobAddress);

        public override string BluetoothAddress => JobAddress?.Address?.Unit?.BluetoothAddress;

        public override bool HasUnit => JobAddress?.Address?.Unit != null;

        public bool IsCancelled => JobAddress?.Status == InstallJobAddressStatus.CANCELLED;

        public bool IsNew => JobAddress?.Status == InstallJobAddressStatus.NEW;

        public bool IsCompleted => JobAddress?.Status == InstallJobAddressStatus.COMPLETED;

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads as (NEW and type UNMOUNT or
        /// MAINTAIN and no unit) or status ERROR. A NEW MAINTAIN address without a unit is invalid,
        /// a NEW MOUNT address without a unit is valid, and an ERROR address is invalid whatever
        /// its type.
        /// </summary>
        public bool IsInInvalidState => JobAddress != null && (JobAddress.Status == InstallJobAddressStatus.NEW &&
                                        (JobAddress.Type == InstallJobAddressType.UNMOUNT ||
                                         JobAddress.Type == InstallJobAddressType.MAINTAIN) &&
                                        !HasUnit ||
                                        JobAddress.Status == InstallJobAddressStatus.ERROR);

        /// <summary>
        /// True while any stored unit command is running; the cancel and restore commands are
        /// tracked separately in IsPerformingAddressOperation.
        /// </summary>
        private bool IsPerformingUnitCommunication => _openDashboardCommand?.IsBusy == true 
            || _lockDashboardCommand?.IsBusy == true
            || _configureLeOnlyDashboardCommand?.IsBusy == true
            || _configureDualDashboardCommand?.IsBusy == true
            || _changeHWTypeDashboardCommand?.IsBusy == true
            || _manageLedsDashboardCommand?.IsBusy == true
            || _dfuUpdateDashboardCommand?.IsBusy == true;

        private bool IsPerformingAddressOperation => _cancelDashboardCommand?.IsBusy == true
            || _restoreDashboardCommand?.IsBusy == true;

        /// <summary>
        /// Only MOUNT gets the start-wizard label; every other type, and a null JobAddress, gets
        /// the complete-task label.
        /// </summary>
        public string WizardButtonName
        {
            get
            {
                if (JobAddress?.Type == InstallJobAddressType.MOUNT)
                {
                    return Strings.JobAddress.StartWizard;
                }

                return Strings.JobAddress.CompleteTask;
            }
        }

        public bool CanStartWizard => !IsPerformingUnitCommunication && !IsPerformingAddressOperation && !IsInInvalidState;

        /// <summary>
        /// Created on first access; its can-execute predicate re-reads CanStartWizard on each query
        /// rather than caching it.
        /// </summary>
        public CoreCommand StartWizardCommand => _startWizardCommand ?? (_startWizardCommand = new CoreCommand(StartWizard, () => CanStartWizard));

        public bool HasWizard => !IsInInvalidState && IsNew;

        /// <summary>
        /// Only relations for this address's Id matter. The fetched linked list is copied onto the
        /// existing JobAddress instead of replacing it, so no key reload or rescan runs. A null
        /// fetch result clears the list, which drops the linked-addresses command on the rebuild,
        /// and the rebuild is posted to the captured scheduler.
        /// </summary>
        private async void LinkedAddressesManager_RelationsChanged(object sender, int e)
        {
            if (JobAddress == null || e != JobAddress.Id)
            {
                return;
            }

            await LoadAsync(async cancellationToken =>
            {
                InstallJobAddress jobAddress = await _jobsService.GetJobAddressAsync(JobAddress.Id, cancellationToken);
                JobAddress.LinkedAddresses = jobAddress?.LinkedAddresses;
                await Task.Factory.StartNew(UpdateDashboardCommands, CancellationToken.None, TaskCreationOptions.None, _taskScheduler);
            });
        }

        /// <summary>
        /// CanStartWizard is checked again because the method can be reached without the command's
        /// can-execute. REPLACE_BATTERY and MAINTAIN share the maintain wizard, and any type not
        /// listed does nothing.
        /// </summary>
        private void StartWizard()
        {
            if (!CanStartWizard)
            {
                return;
            }
            
            switch (JobAddress.Type)
            {
                case InstallJobAddressType.MOUNT:
                    NavigateTo<MountWizardViewModel>(JobAddress);
                    break;
                case InstallJobAddressType.UNMOUNT:
                    NavigateTo<UnmountWizardViewModel>(JobAddress);
                    break;
                case InstallJobAddressType.REPLACE_BATTERY:
                case InstallJobAddressType.MAINTAIN:
                    NavigateTo<MaintainWizardViewModel>(JobAddress);
                    break;
            }
        }

        /// <summary>
        /// The key load must finish before PromptDFU runs, because PromptDFU reads
        /// Key.FirmwareUpdateAvailable.
        /// </summary>
        private async void OnInstallJobAddressChanged()
        {
            await LoadAsync(GetKeyAsync);
            await LoadAsync(ScanForUnitAsync);
            if (!dfuHasBeenPrompted)
            {
                PromptDFU();
            }
        }

        /// <summary>
        /// The flag is set before any check, so a declined prompt or an ineligible address still
        /// uses up the single attempt. The dialog appears only for a present unit, a type other
        /// than MOUNT or UNMOUNT, and a key that reports an available firmware update. The
        /// &amp;&amp; chain stops at the first false condition, so no dialog is shown otherwise.
        /// </summary>
        private async void PromptDFU()
        {
            try
            {
                dfuHasBeenPrompted = true;
                if (HasUnit &&
                    JobAddress?.Type != InstallJobAddressType.UNMOUNT &&
                    JobAddress?.Type != InstallJobAddressType.MOUNT &&
                    Key?.FirmwareUpdateAvailable == true &&
                    await DialogManager?.ShowYesNoQuestionAsync("", Strings.Wizard.DFUPromptText, Strings.Wizard.DFUPromptYes) && _externalDFUService != null)
                {
                    // Subscribed before CheckModule so the result cannot be missed; the handler
                    // removes itself on its first call.
                    _externalDFUService.ModuleCheckResult += _externalDFUService_ModuleCheckResultAsync;
                    _externalDFUService.CheckModule();
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// The flag is cleared before JobAddress is assigned, because the setter's change handling
        /// reads it to decide whether to prompt. A parameter that is not an InstallJobAddress
        /// becomes null through the as cast.
        /// </summary>
        protected override async void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            dfuHasBeenPrompted = false;
            JobAddress = parameter as InstallJobAddress;

            // RebootRequired is compared with true, so both null and false skip the dialog.
            if (JobAddress.RebootRequired == true)
            {
                DialogManager.ShowDialogWithTitle(Strings.JobAddress.RebootRequiredMessage, Strings.JobAddress.RebootRequiredTitle);
            }

        }
        /// <summary>
        /// Unsubscribes first, so each CheckModule call is answered once. MISSING_PACKAGE and
        /// WRONG_VERSION both offer to install the module, with different prompt texts. Any other
        /// result starts the module directly.
        /// </summary>
        private async void _externalDFUService_ModuleCheckResultAsync(object sender, CheckResult checkResult)
        {
            _externalDFUService.ModuleCheckResult -= _externalDFUService_ModuleCheckResultAsync;

            if (CheckResult.MISSING_PACKAGE.Equals(checkResult))
            {
                if (await DialogManager.ShowYesNoQuestionAsync(Strings.Dashboard.DFUModulePromptTitle, Strings.Dashboard.DFUModulePrompt, ""))
                {
                    _externalDFUService.InstallModule();
                }
            }
            else if (CheckResult.WRONG_VERSION.Equals(checkResult))
            {
                if (await DialogManager.ShowYesNoQuestionAsync(Strings.Dashboard.DFUModulePromptTitle, Strings.Dashboard.DFUModuleVersionPrompt, ""))
                {
                    _externalDFUService.InstallModule();
                }
            }
            else
            {
                // The server endpoint is passed as the HostUrl value, a colon and the Port value.
                // StartModuleAsync is not awaited, so navigation follows at once.
                _externalDFUService.StartModuleAsync(_sessionManager.SessionToken, JobAddress.Address.Unit.BluetoothAddress, JobAddress.Id, _hostProvider.HostUrl + ":" + _hostProvider.Port, false);
                if (HasUnit && JobAddress.Type != InstallJobAddressType.MOUNT)
                {
                    // MOUNT addresses stay on this dashboard; other types move to the post-check
                    // page with the address and its unit's Bluetooth address as a tuple.
                    NavigateTo<AfterDFUCheckViewModel>(new Tuple<InstallJobAddress, string>(JobAddress, JobAddress.Address.Unit.BluetoothAddress));
                }
            }
        }

        /// <summary>
        /// Commands are assembled and configured in a local collection first. Only those whose
        /// IsEnabled is true after all funcs are set are copied into DashboardCommands, in the
        /// order added. Each call clears the list and rebuilds it from the current JobAddress, Key
        /// and unit.
        /// </summary>
        protected override void CreateDashboardCommands()
        {
            DashboardCommands.Clear();
            var commands = new ObservableCollection<DashboardCommand>();

            _openDashboardCommand = Get<OpenDashboardCommand>();
            commands.Add(_openDashboardCommand);

            _lockDashboardCommand = Get<LockDashboardCommand>();
            commands.Add(_lockDashboardCommand);

            var readStatusDashboardCommand = Get<ReadStatusDashboardCommand>();
            // The loops near the end replace IsEnabledFunc on every UnitOperationDashboardCommand
            // except DFUUpdateDashboardCommand, and on every ConfigureUnitModeDashboardCommand.
            // Funcs set earlier therefore hold only for commands outside those types.
            readStatusDashboardCommand.IsEnabledFunc = () => !IsPerformingAddressOperation;
            commands.Add(readStatusDashboardCommand);

            var adjustTxDashboardCommand = Get<AdjustTxDashboardCommand>();
            adjustTxDashboardCommand.InstallJobAddressProvider = () => JobAddress;
            adjustTxDashboardCommand.UnitProvider = () => JobAddress?.Address?.Unit;
            adjustTxDashboardCommand.BtModeProvider = () => Key?.Mode;
            commands.Add(adjustTxDashboardCommand);

            // Unit replacement is offered only on MAINTAIN addresses and is blocked while the
            // address is in an invalid state.
            if (JobAddress.Type == InstallJobAddressType.MAINTAIN)
            {
                var replaceUnitDashboardCommand = Get<ReplaceUnitDashboardCommand>();
                replaceUnitDashboardCommand.InstallJobAddressProvider = () => JobAddress;
                replaceUnitDashboardCommand.IsEnabledFunc = () =>
                    !IsPerformingAddressOperation && !IsPerformingUnitCommunication && !IsInInvalidState;
                commands.Add(replaceUnitDashboardCommand);
            }

            if (JobAddress.Type == InstallJobAddressType.MOUNT ||
                JobAddress.Type == InstallJobAddressType.MAINTAIN ||
                JobAddress.Type == InstallJobAddressType.REPLACE_BATTERY)
            {
                var consfigureOnlineDashboardCommand = Get<ConfigureOnlineDashboardCommand>();
                // These Ids are copied now rather than read through providers; a missing Job
                // yields a null job Id.
                consfigureOnlineDashboardCommand.InstallJobAddressId = JobAddress.Id;
                consfigureOnlineDashboardCommand.InstallJobId = JobAddress.Job?.Id;
                commands.Add(consfigureOnlineDashboardCommand);
            }

            // The window is 4.00 inclusive to 4.50 exclusive: a unit on 4.20 gets both mode
            // commands, one on 4.50 or 3.90 gets neither.
            if (HasUnit && JobAddress.Address.Unit.SoftwareVersion < new Version("4.50") && JobAddress.Address.Unit.SoftwareVersion >= new Version("4.00"))
            {
                _configureLeOnlyDashboardCommand = Get<ConfigureLeOnlyDashboardCommand>();
                commands.Add(_configureLeOnlyDashboardCommand);

                _configureDualDashboardCommand = Get<ConfigureDualDashboardCommand>();
                commands.Add(_configureDualDashboardCommand);
            }

            if (HasUnit && JobAddress.Address.Unit.IsUpdatable)
            {
                var dfuUpdateDashboardCommand = Get<DFUUpdateAttachedUnitDashboardCommand>();
                dfuUpdateDashboardCommand.BluetoothAddressProvider = () => BluetoothAddress;
                // The reload and rescan methods are handed over as factories so the command can
                // refresh the key and find the unit again itself.
                dfuUpdateDashboardCommand.ReloadKeyTaskFactory = ReloadKeyAsync;
                dfuUpdateDashboardCommand.RescanForUnitTaskFactory = ScanForUnitAsync;
                dfuUpdateDashboardCommand.UnitProvider = () => JobAddress.Address.Unit;
                dfuUpdateDashboardCommand.InstallJobIdProvider = () => JobAddress.Job.Id;
                dfuUpdateDashboardCommand.InstallJobAddressProvider = () => JobAddress;
                dfuUpdateDashboardCommand.IsEnabledFunc = () => !IsPerformingUnitCommunication && !IsPerformingAddressOperation;
                _dfuUpdateDashboardCommand = dfuUpdateDashboardCommand;

                commands.Add(_dfuUpdateDashboardCommand);
            }

            _changeHWTypeDashboardCommand = Get<ChangeHWTypeDashboardCommand>();
            commands.Add(_changeHWTypeDashboardCommand);

            if (JobAddress.Type == InstallJobAddressType.MAINTAIN &&
                HasUnit && JobAddress.Address.Unit.IsConfigurable)
            {
                var lockSettingsCommand = Get<LockSettingsDashboardCommandNoQRCode>();
                // Unlike the provider-based commands, this one receives the Bluetooth address and
                // job address as values fixed at build time.
                lockSettingsCommand.BluetoothAddress = BluetoothAddress;
                lockSettingsCommand.JobAddress = JobAddress;
                commands.Add(lockSettingsCommand);
            }

            _manageLedsDashboardCommand = Get<ManageLedsDashboardCommand>();
            commands.Add(_manageLedsDashboardCommand);

            var historyDashboardCommand = Get<AddressHistoryDashboardCommand>();
            historyDashboardCommand.IsEnabledFunc = () => !IsPerformingAddressOperation && !IsPerformingUnitCommunication;
            historyDashboardCommand.InstallJobAddressProvider = ()=> JobAddress;
            commands.Add(historyDashboardCommand);

            // The linked-addresses view is offered only when at least one linked address exists;
            // managing links is always offered.
            if (JobAddress.LinkedAddresses != null && JobAddress.LinkedAddresses.Any())
            {
                var linkedAddressesCommand = Get<LinkedAddresssesDashboardCommand>();
                linkedAddressesCommand.IsEnabledFunc = () => !IsPerformingAddressOperation && !IsPerformingUnitCommunication;
                linkedAddressesCommand.InstallJobAddressProvider = () => JobAddress;
                commands.Add(linkedAddressesCommand);
            }

            var manageLinkedAddressesCommand = Get<ManageLinkedAddressesDashboardCommand>();
            manageLinkedAddressesCommand.IsEnabledFunc = () => !IsPerformingAddressOperation && !IsPerformingUnitCommunication;
            manageLinkedAddressesCommand.InstallJobAddressProvider = () => JobAddress;
            commands.Add(manageLinkedAddressesCommand);

            // The field is typed as DashboardCommand, so it is cast to the concrete type to set
            // its providers.
            if (IsNew && !IsInInvalidState)
            {
                _cancelDashboardCommand = Get<CancelJobAddressDashboardCommand>();
                ((CancelJobAddressDashboardCommand) _cancelDashboardCommand).InstallJobAddressIdProvider = ()=> JobAddress.Id;
                ((CancelJobAddressDashboardCommand) _cancelDashboardCommand).UnitTypeProvider = ()=> JobAddress?.Address?.Unit?.UnitType;

                _cancelDashboardCommand.IsEnabledFunc = () => !IsPerformingUnitCommunication && !IsPerformingAddressOperation;

                commands.Add(_cancelDashboardCommand);
            }

            // Restore is offered for cancelled or completed addresses of type MOUNT or MAINTAIN
            // only.
            if (IsCancelled || IsCompleted)
            {
                if (JobAddress.Type == InstallJobAddressType.MOUNT ||
                    JobAddress.Type == InstallJobAddressType.MAINTAIN)
                {
                    _restoreDashboardCommand = Get<RestoreJobAddressDashboardCommand>();
                    ((RestoreJobAddressDashboardCommand) _restoreDashboardCommand).InstallJobAddressIdProvider = () => JobAddress.Id;
                    _restoreDashboardCommand.IsEnabledFunc = () => !IsPerformingUnitCommunication && !IsPerformingAddressOperation;

                    commands.Add(_restoreDashboardCommand);
                }
            }
            
            // Each unit operation command gets the Key present at build time. Except for
            // DFUUpdateDashboardCommand, each is also enabled only once the unit was discovered
            // and nothing is busy.
            foreach (var unitOperationCommand in commands.Where(command => command is UnitOperationDashboardCommand))
            {
                ((UnitOperationDashboardCommand) unitOperationCommand).UnitKey = Key;
                if (!(unitOperationCommand is DFUUpdateDashboardCommand))
                {
                    unitOperationCommand.IsEnabledFunc = () => UnitWasDiscovered && !IsPerformingUnitCommunication && !IsPerformingAddressOperation;
                }
            }
            
            // Mode commands read the unit, job and address through providers at run time and get
            // the same reload and rescan factories as the DFU command.
            foreach (var configureUnitModeDashboardCommand in commands.Where(command => command is ConfigureUnitModeDashboardCommand))
            {
                ((ConfigureUnitModeDashboardCommand) configureUnitModeDashboardCommand).UnitProvider = () => JobAddress.Address.Unit;
                ((ConfigureUnitModeDashboardCommand) configureUnitModeDashboardCommand).InstallJobIdProvider = () => JobAddress.Job.Id;
                ((ConfigureUnitModeDashboardCommand) configureUnitModeDashboardCommand).InstallJobAddressIdProvider = () => JobAddress.Id;
                ((ConfigureUnitModeDashboardCommand) configureUnitModeDashboardCommand).ReloadKeyTaskFactory = ReloadKeyAsync;
                ((ConfigureUnitModeDashboardCommand) configureUnitModeDashboardCommand).RescanForUnitTaskFactory = ScanForUnitAsync;
                configureUnitModeDashboardCommand.IsEnabledFunc = () => UnitWasDiscovered && !IsPerformingUnitCommunication && !IsPerformingAddressOperation;
            }

            // Assigned after the loops, so this func holds for the adjust command whatever its
            // type.
            adjustTxDashboardCommand.IsEnabledFunc = () =>
                !IsPerformingUnitCommunication && !IsPerformingAddressOperation && !IsInInvalidState;
            
            // A command disabled at this moment, for example before the unit is discovered, is
            // left out until the next rebuild.
            foreach (var command in commands.Where(command => command.IsEnabled))
            {
                DashboardCommands.Add(command);
            }
        }

        /// <summary>
        /// The key is looked up by the unit's Bluetooth address together with the address Id, and
        /// useCache is passed through unchanged.
        /// </summary>
        protected override Task<UnitKey> LoadKeyAsync(CancellationToken cancellationToken, bool useCache)
        {
            return _unitsManager.GetKeyForUnitAsync(cancellationToken, JobAddress.Address.Unit.BluetoothAddress, JobAddress.Id, useCache);
        }

        /// <summary>
        /// An event for another address, or one arriving before any address is loaded, fetches that
        /// address by Id and replaces JobAddress with it. An event for the current address waits
        /// 500 ms and then uses the event's object directly.
        /// </summary>
        private async void JobsService_InstallJobAddressChanged(object sender, InstallJobAddressChangedEventArgs e)
        {
            if (JobAddress == null || e.InstallJobAddress.Id != JobAddress.Id)
            {
                InstallJobAddress jobAddress = await _jobsService.GetJobAddressAsync(e.InstallJobAddress.Id, CancellationToken.None);
                await UpdateJobAddress(jobAddress);
            }
            else
            {
                await Task.Delay(500);
                await UpdateJobAddress(e.InstallJobAddress);
            }
        }

        /// <summary>
        /// Runs the JobAddress setter on the captured scheduler, so its notifications and follow-up
        /// loading start on that context.
        /// </summary>
        private Task UpdateJobAddress(InstallJobAddress jobAddress)
        {
            return Task.Factory.StartNew(() => JobAddress = jobAddress, CancellationToken.None, TaskCreationOptions.None, _taskScheduler);
        }

        /// <summary>
        /// On the first show Key is still null, so nothing runs here and the setter's loading
        /// applies. Later shows fetch the key with no cache and rescan for the unit, in that order.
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

        /// <summary>
        /// Passes the token to the server log service and returns its task unchanged.
        /// </summary>
        private Task SendLogs(CancellationToken arg)
        {
            return _talvatroServerLogService.SendLogs(arg);
        }

        /// <summary>
        /// Detaches both service event handlers so later events no longer reach this instance; the
        /// DFU result handler detaches itself when it fires.
        /// </summary>
        public override bool OnBackPressed()
        {
            _jobsService.InstallJobAddressChanged -= JobsService_InstallJobAddressChanged;
            _linkedAddressesManager.RelationsChanged -= LinkedAddressesManager_RelationsChanged;
            return base.OnBackPressed();
        }
    }
}
