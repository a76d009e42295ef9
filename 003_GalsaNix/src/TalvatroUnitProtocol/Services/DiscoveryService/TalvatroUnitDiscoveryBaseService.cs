/*
 * Runs timed Bluetooth scans for units and collects each sighting in a table keyed by address. A
 * subclass switches the scanner in OnCanDiscoverChanged, parses advertisement bytes, and passes
 * each sighting to AddBluetoothDevice, which records or refreshes the unit and raises the
 * discovered and signal-strength events. Every scan method first stops earlier discovery, takes a
 * new scan number, clears the table and starts discovery. The plain scan waits for its token to
 * cancel, while the priority scans also end as soon as a listed address is seen. Results keep only
 * unit addresses, strongest signal first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.Services;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService
{
    public class ScanEventArgs : EventArgs
    {
        public ScanEventArgs(ulong bluetoothDeviceAddress, int? signalStrength = null, byte[] data = null)
        {
            BluetoothDeviceAddress = bluetoothDeviceAddress;
            SignalStrength = signalStrength;
            Data = data;
        }

        public ulong BluetoothDeviceAddress { get; private set; }
        public int? SignalStrength { get; private set; }
        public byte[] Data { get; private set; }
    }

    public abstract class TalvatroUnitDiscoveryBaseService : ITalvatroUnitDiscoveryService, ITalvatroUnitRssiTracker
    {
        protected const string Tag = "TalvatroUnitDiscoveryService";
        /// <summary>
        /// Discovered units keyed by Bluetooth address; it is also the lock object for the reads in
        /// DevicesToReturn and the writes in AddBluetoothDevice.
        /// </summary>
        private readonly Dictionary<ulong, DiscoveredUnit> Devices = new Dictionary<ulong, DiscoveredUnit>();

        private readonly IBluetoothManager _bluetoothManager;
        protected readonly ILogService LogService;
        private bool canDiscover;
        /// <summary>
        /// Counts the scans started; a scan stops discovery at its end only while it is still the
        /// latest one.
        /// </summary>
        private int scanNumber;
        /// <summary>
        /// Addresses whose sighting completes a priority scan. The plain scan sets it to empty, so
        /// AddBluetoothDevice never touches the completion source during that scan.
        /// </summary>
        private ulong[] PriorityAddress = new ulong[0];
        /// <summary>
        /// Replaced by each priority scan. AddBluetoothDevice completes whichever source is current
        /// with the sorted results.
        /// </summary>
        protected TaskCompletionSource<DiscoveredUnit[]> NearbyTalvatroUnitsAddressesWithPriorityTaskCompletionSource;

        protected TalvatroUnitDiscoveryBaseService(ILogService logService, IBluetoothManager bluetoothManager)
        {
            LogService = logService;
            _bluetoothManager = bluetoothManager;
        }

        protected BluetoothProtocolType BluetoothProtocolType { get; set; }

        /// <summary>
        /// Snapshot taken under the lock, with strongest Rssi first. A null Rssi compares below any
        /// number, so it sorts last. Example: -40, null, -70 gives -40, -70, null.
        /// </summary>
        protected DiscoveredUnit[] DevicesToReturn
        {
            get
            {
                lock (Devices)
                {
                    return Devices.Keys.Where(Utilities.IsTalvatroUnit)
                        .OrderByDescending(key => Devices[key].Rssi)
                        .Select(key => Devices[key])
                        .ToArray();
                }
            }
        }

        public abstract bool SupportsClassicMode { get; }
        public abstract bool SupportsLEMode { get; }
        public abstract BluetoothProtocolType PreferedProtocolTypeForKey(UnitKey key);

        /// <summary>
        /// Every assignment calls OnCanDiscoverChanged, even one that repeats the current value;
        /// that is where the subclass starts or stops the scanner.
        /// </summary>
        protected bool CanDiscover
        {
            get => canDiscover;
            set
            {
                canDiscover = value;
                OnCanDiscoverChanged();
            }
        }

        public event EventHandler<TalvatroUnitDiscoveredEventArgs> TalvatroUnitDiscovered;

        /// <summary>
        /// The linked token cancels after timeToSearch milliseconds or when the caller's token
        /// does, whichever comes first.
        /// </summary>
        public async Task<DiscoveredUnit[]> GetNearbyTalvatroUnitsAddressesAsync(int timeToSearch,
            BluetoothProtocolType type, CancellationToken cancellationToken)
        {
            await _bluetoothManager.TurnOnBluetoothAsync(cancellationToken).ConfigureAwait(false);
            var cancell = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            cancell.CancelAfter(timeToSearch);
            return await GetNearbyTalvatroUnitsAddressesAsync(type, cancell.Token);
        }

        public async Task<DiscoveredUnit[]> GetNearbyTalvatroUnitsAddressesAsync(BluetoothProtocolType type,
            CancellationToken cancellationToken)
        {
            // An earlier scan is stopped while its own protocol is still set.
            StopDiscovery();
            var scan = Interlocked.Increment(ref scanNumber);
            BluetoothProtocolType = type;
            // Clearing the table means the result holds only devices seen during this scan.
            Devices.Clear();
            PriorityAddress = new ulong[0];
            try
            {
                await _bluetoothManager.TurnOnBluetoothAsync(cancellationToken).ConfigureAwait(false);
                StartDiscovery(BluetoothProtocolType);
                // The loop only waits for cancellation. Task.Delay then throws, and the catch
                // absorbs that, so a timeout returns the units collected instead of an exception.
                // Any other exception in the try, such as one from TurnOnBluetoothAsync, is also
                // absorbed and yields whatever was collected.
                while (true)
                {
                    await Task.Delay(30000, cancellationToken).ConfigureAwait(false);
                }
            }
            catch
            {
                //canceled, ignore
            }
            finally
            {
                // A scan started meanwhile keeps its discovery running.
                if (scan == scanNumber)
                    StopDiscovery();
            }

            return DevicesToReturn;
        }

        public async Task<DiscoveredUnit[]> GetNearbyTalvatroUnitsAddressesWithPriorityAsync(ulong[] addresses,
            int timeToSearch,
            BluetoothProtocolType type, CancellationToken cancellationToken)
        {
            StopDiscovery();
            var scan = Interlocked.Increment(ref scanNumber);
            BluetoothProtocolType = type;
            Devices.Clear();
            PriorityAddress = addresses;
            // Each priority scan gets a new source, so a sighting can only complete the scan that
            // is running now.
            NearbyTalvatroUnitsAddressesWithPriorityTaskCompletionSource = new TaskCompletionSource<DiscoveredUnit[]>();
            try
            {
                await _bluetoothManager.TurnOnBluetoothAsync(cancellationToken).ConfigureAwait(false);
                StartDiscovery(BluetoothProtocolType);
                // Returns the list set by AddBluetoothDevice when a listed address appears. If
                // this await throws, the catch returns the units collected so far instead.
                return await NearbyTalvatroUnitsAddressesWithPriorityTaskCompletionSource.Task
                    .ExecuteWithTimeout(timeToSearch, cancellationToken);
            }
            catch
            {
                return DevicesToReturn;
            }
            finally
            {
                // A scan started meanwhile keeps its discovery running.
                if (scan == scanNumber)
                    StopDiscovery();
            }
        }

        /// <summary>
        /// Same flow as the priority scan, but always over LE and with a single target address.
        /// </summary>
        public virtual async Task<DiscoveredUnit[]> ScanForUpdatableNordicAsync(ulong address, int timeToSearch, CancellationToken cancellationToken)
        {
            StopDiscovery();
            var scan = Interlocked.Increment(ref scanNumber);
            BluetoothProtocolType = BluetoothProtocolType.LE;
            Devices.Clear();
            PriorityAddress = new [] {address};
            NearbyTalvatroUnitsAddressesWithPriorityTaskCompletionSource= new TaskCompletionSource<DiscoveredUnit[]>();
            try
            {
                await _bluetoothManager.TurnOnBluetoothAsync(cancellationToken).ConfigureAwait(false);
                StartDiscovery(this.BluetoothProtocolType);
                return await NearbyTalvatroUnitsAddressesWithPriorityTaskCompletionSource.Task
                    .ExecuteWithTimeout(timeToSearch, cancellationToken);
            }
            catch
            {
                return DevicesToReturn;
            }
            finally
            {
                // A scan started meanwhile keeps its discovery running.
                if (scan == scanNumber)
                    StopDiscovery();
            }
            
        }


        protected abstract void OnCanDiscoverChanged();

        /// <summary>
        /// Sets the flag even when discovery is already off, so the subclass hook runs every time.
        /// The scan methods call this first to halt any earlier discovery.
        /// </summary>
        public void StopDiscovery()
        {
            CanDiscover = false;
            LogService.Log(Tag, "Finished unit discovery");
        }

        protected void OnTalvatroUnitDiscovered(DiscoveredUnit discoveredUnit)
        {
            TalvatroUnitDiscovered?.Invoke(this, new TalvatroUnitDiscoveredEventArgs(discoveredUnit));
        }

        protected void OnTalvatroUnitRssiChanged(DiscoveredUnit discoveredUnit)
        {
            TalvatroUnitRssiChanged?.Invoke(this, new TalvatroUnitRssiChangedEventArgs(discoveredUnit));
        }

        /// <summary>
        /// While discovery runs with a different protocol, the request is ignored and the running
        /// protocol stays. Example: LE running and Classic requested returns with no change. With
        /// discovery off or the same protocol, it sets the type and turns discovery on.
        /// </summary>
        public void StartDiscovery(BluetoothProtocolType type)
        {
            if (CanDiscover && BluetoothProtocolType != type)
            {
                return;
            }
            BluetoothProtocolType = type;

            LogService.Log(Tag, "Started unit discovery");
            CanDiscover = true;
        }

        /// <summary>
        /// The subclass returns the TX value, custom data and manufacturer data, in that order, all
        /// taken from the raw scan record.
        /// </summary>
        protected abstract Tuple<int?, byte[], byte[]> ParceAdvertisementData(byte[] scanRecord);

        protected void AddBluetoothDevice(ulong bluetoothDeviceAddress, int? signalStrength = null, byte[] data = null)
        {
            var parceAdvertisementData = ParceAdvertisementData(data);
            // A reported strength of 127 becomes null, so it is neither stored nor reported as an
            // RSSI change.
            if (signalStrength == 127)
                signalStrength = null;
            var unit = new DiscoveredUnit
            {
                BluetoothAddress=bluetoothDeviceAddress,
                Rssi=signalStrength,
                TxValue =parceAdvertisementData.Item1,
                CustomData= parceAdvertisementData.Item2,
                ManufacturerData= parceAdvertisementData.Item3
            };
           
            lock (Devices)
            {
                // For a known address, only the stored Rssi is refreshed, and only when there is a
                // reading. The parsed data from the first sighting is kept.
                if (Devices.ContainsKey(bluetoothDeviceAddress))
                {
                    if (signalStrength != null)
                        Devices[bluetoothDeviceAddress].Rssi = signalStrength?? Devices[bluetoothDeviceAddress].Rssi;
                }
                else
                {
                    Devices.Add(bluetoothDeviceAddress, unit);
                }
            }


            // Events get this sighting's new object, not the stored entry. For a repeat sighting,
            // handlers see the fresh data while the table keeps the first.
            OnTalvatroUnitDiscovered(unit);
            if (signalStrength.HasValue)
            {
                OnTalvatroUnitRssiChanged(unit);
            }
            // TrySetResult lets only the first listed sighting set the result; later ones are
            // ignored.
            if (PriorityAddress.Any() && PriorityAddress.Contains(bluetoothDeviceAddress))
            {
                NearbyTalvatroUnitsAddressesWithPriorityTaskCompletionSource.TrySetResult(DevicesToReturn);
            }
        }

        public event EventHandler<TalvatroUnitRssiChangedEventArgs> TalvatroUnitRssiChanged;

        /// <summary>
        /// Lets a subclass drop a sighting when discovery is off or the address fails
        /// Utilities.IsTalvatroUnit.
        /// </summary>
        protected bool ShouldProceed(ulong bluetoothAddess)
        {
            return CanDiscover && Utilities.IsTalvatroUnit(bluetoothAddess);
        }
    }

    /// <summary>
    /// Equality and hash use only the address, so two sightings of one device compare equal
    /// whatever their signal or data.
    /// </summary>
    public class DiscoveredUnit
    {
        public ulong BluetoothAddress { get; set; }
        public int? TxValue { get; set; }
        public int? Rssi { get; set; }
        public byte[] CustomData { get; set; }
        public byte[] ManufacturerData { get; set; }

        public override bool Equals(object obj)
        {
            return (obj as DiscoveredUnit)?.BluetoothAddress.Equals(BluetoothAddress) == true;
        }

        public override int GetHashCode()
        {
            return BluetoothAddress.GetHashCode();
        }

    }

    public class TalvatroUnitRssiChangedEventArgs : EventArgs
    {
        public DiscoveredUnit DiscoveredUnit { get; private set; }

        public TalvatroUnitRssiChangedEventArgs(DiscoveredUnit discoveredUnit)
        {
            DiscoveredUnit = discoveredUnit;
        }
    }

    public class TalvatroUnitDiscoveredEventArgs : EventArgs
    {
        public TalvatroUnitDiscoveredEventArgs(DiscoveredUnit discoveredUnit)
        {
            DiscoveredUnit = discoveredUnit;
        }

        public DiscoveredUnit DiscoveredUnit { get; private set; }
    }
} 
