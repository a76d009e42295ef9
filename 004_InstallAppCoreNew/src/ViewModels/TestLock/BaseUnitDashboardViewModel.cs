/*
 * Base for a dashboard that first loads a unit's key and then checks over Bluetooth whether that
 * unit is in range. Derived classes supply whether a unit exists, its address and the key loader.
 * GetKeyAsync fills Key, and ScanForUnitAsync returns early until a key is present; once one is,
 * it searches for that one address using the protocol the discovery service prefers for the key.
 * Changes to Key or UnitWasDiscovered rebuild the dashboard commands. While the IsLoadingKey or
 * IsDiscoveringUnit flag is set, a second call to the matching operation returns at once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services.Context;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Utils;

namespace InstallApp.CoreNew.ViewModels.TestLock
{
    public abstract class BaseUnitDashboardViewModel : Dashboard.BaseDashboardViewModel
    {
        private readonly ITalvatroUnitDiscoveryService _talvatroUnitDiscoveryService;
        protected readonly IAppContext _appContext;

        private bool _failedToDiscoverUnit;
        private bool _isDiscoveringUnit;
        private bool _isLoadingKey;
        private UnitKey _key;
        private CoreCommand _rescanCommand;
        private bool _unitWasDiscovered;

        protected BaseUnitDashboardViewModel(ILogService logService, IDialogManager dialogManager, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService, IAppContext appContext) : base(logService, dialogManager)
        {
            _talvatroUnitDiscoveryService = talvatroUnitDiscoveryService;
            _appContext = appContext;
        }

        public bool IsLoadingKey
        {
            get
            {
                return _isLoadingKey;
            }
            set
            {
                _isLoadingKey = value;
                RaisePropertyChanged(() => IsLoadingKey);
            }
        }

        public UnitKey Key
        {
            get
            {
                return _key;
            }
            // Setting Key also notifies HasKey, which is derived from it, and rebuilds the
            // dashboard commands so they match whether a key is present.
            set
            {
                _key = value;
                RaisePropertyChanged(() => Key);
                RaisePropertyChanged(() => HasKey);
                UpdateDashboardCommands();
            }
        }

        public bool HasKey
        {
            get
            {
                return Key != null;
            }
        }

        public CoreCommand RescanCommand
        {
            get
            {
                // Created once on first read; each run goes through the base LoadAsync with
                // ScanForUnitAsync as the work, so the scan receives LoadAsync's cancellation
                // token.
                return _rescanCommand ?? (_rescanCommand = new CoreCommand(async () => await LoadAsync(ScanForUnitAsync)));
            }
        }

        public bool IsDiscoveringUnit
        {
            get
            {
                return _isDiscoveringUnit;
            }
            set
            {
                _isDiscoveringUnit = value;
                RaisePropertyChanged(() => IsDiscoveringUnit);
            }
        }

        public bool FailedToDiscoverUnit
        {
            get
            {
                return _failedToDiscoverUnit;
            }
            set
            {
                // OnFailedToDiscoverUnit runs only when the stored value actually changes, in
                // either direction; setting the same value again raises the property change but
                // not the hook.
                var justDiscovered = _failedToDiscoverUnit != value;
                _failedToDiscoverUnit = value;
                RaisePropertyChanged(() => FailedToDiscoverUnit);
                if (justDiscovered)
                {
                    OnFailedToDiscoverUnit();
                }
            }
        }

        public bool UnitWasDiscovered
        {
            get
            {
                return _unitWasDiscovered;
            }
            set
            {
                _unitWasDiscovered = value;
                RaisePropertyChanged(() => UnitWasDiscovered);
                UpdateDashboardCommands();
            }
        }

        /// <summary>
        /// Called whenever Key or UnitWasDiscovered changes, so the dashboard commands are rebuilt
        /// from the current state; subscriptions are dropped before the rebuild and taken again
        /// after it.
        /// </summary>
        protected void UpdateDashboardCommands()
        {
            Unsubscribe();
            CreateDashboardCommands();
            Subscribe();
        }

        /// <summary>
        /// Hook for derived classes, empty by default; the FailedToDiscoverUnit setter calls it on
        /// each change of that flag.
        /// </summary>
        protected virtual void OnFailedToDiscoverUnit()
        {
        }

        protected Task GetKeyAsync(CancellationToken cancellationToken)
        {
            return GetKeyAsync(cancellationToken, useCache: true);
        }

        protected Task GetKeyNoCacheAsync(CancellationToken cancellationToken)
        {
            return GetKeyAsync(cancellationToken, useCache: false);
        }

        /// <summary>
        /// Reloads bypassing the cache and turns any failure into a message to the user instead of
        /// letting it reach the caller.
        /// </summary>
        protected async Task ReloadKeyAsync(CancellationToken cancellationToken)
        {
            try
            {
                await GetKeyAsync(cancellationToken, useCache: false);
            }
            catch
            {
                ShowMessage(Strings.JobAddress.UpdateKeyFailed);
            }
        }

        protected async Task GetKeyAsync(CancellationToken cancellationToken, bool useCache)
        {
            // Returns without touching any state when there is no unit or a load is already
            // running, so a second call during a load is ignored.
            if (!HasUnit || IsLoadingKey)
            {
                return;
            }

            // Clearing the discovery result and Key first keeps HasKey false while loading, so
            // ScanForUnitAsync cannot run against the previous key; each setter also rebuilds the
            // commands.
            UnitWasDiscovered = false;
            FailedToDiscoverUnit = false;
            Key = null;

            try
            {
                IsLoadingKey = true;
                // Exceptions from LoadKeyAsync propagate to the caller; Key then stays null, and
                // the finally block still clears IsLoadingKey.
                Key = await LoadKeyAsync(cancellationToken, useCache: useCache);
            }
            finally
            {
                IsLoadingKey = false;
            }
        }

        protected async Task ScanForUnitAsync(CancellationToken cancellationToken)
        {
            // Both flags are reset before the guard, so even a call that returns early leaves
            // neither the found nor the failed state showing.
            UnitWasDiscovered = false;
            FailedToDiscoverUnit = false;
            if (!HasUnit || !HasKey || IsDiscoveringUnit)
            {
                return;
            }

            try
            {
                IsDiscoveringUnit = true;
                // The string address from the derived class is converted to the numeric form the
                // discovery service reports, so the comparison below works on like values.
                var bluetoothAddress = BluetoothAddressExtentions.ToLongBluetoothAddress(BluetoothAddress);
                var protocolType = _talvatroUnitDiscoveryService.PreferedProtocolTypeForKey(Key);
                // The search covers only this one address; an LE scan is given 5000 while a
                // Classic scan uses ScanTime from the mobile config.
                var possibleNearByUnits =
                    await _talvatroUnitDiscoveryService
                        .GetNearbyTalvatroUnitsAddressesWithPriorityAsync(
                                new[] { bluetoothAddress }, protocolType == BluetoothProtocolType.LE ? 5000 : _appContext.MobileConfig.ScanTime,
                                protocolType, cancellationToken);
                IsDiscoveringUnit = false;

                // Found only if some reported unit has exactly this address; FailedToDiscoverUnit
                // is set to the negation, so exactly one of the two flags ends up true.
                UnitWasDiscovered = possibleNearByUnits.Any(discoveredUnit => discoveredUnit.BluetoothAddress == bluetoothAddress);
                FailedToDiscoverUnit = !UnitWasDiscovered;
            }
            catch (Exception)
            {
                // Any exception from the address conversion or the discovery call is reported as a
                // failed discovery rather than reaching the caller.
                FailedToDiscoverUnit = true;

            }
            finally
            {
                IsDiscoveringUnit = false;
            }
        }

        /// <summary>
        /// Implemented by derived classes; GetKeyAsync and ScanForUnitAsync do nothing while it is
        /// false.
        /// </summary>
        public abstract bool HasUnit { get; }

        public abstract string BluetoothAddress { get; }

        /// <summary>
        /// Supplies the key; useCache is false for GetKeyNoCacheAsync and ReloadKeyAsync and true
        /// for the single-argument GetKeyAsync.
        /// </summary>
        protected abstract Task<UnitKey> LoadKeyAsync(CancellationToken cancellationToken, bool useCache);
    }
}
