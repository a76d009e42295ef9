/*
 * Represents one discovered unit in the transmit-power adjustment list and tracks its signal
 * strength. Construction records the protocol and any known TX values. It then starts two
 * fire-and-forget tasks: a lookup through IUnitsManager that decides whether the unit can be
 * adjusted and loads its allowed TX values, and, for LE units only, a once-per-second loop that
 * ages out RSSI samples and publishes their average. The owning list feeds readings in through
 * ConsiderNewSignalStrength, and CancelLoading stops both background tasks. The Show and
 * percentage properties are computed from the protocol, the allowed value list and the detected
 * values, so the setters of those inputs raise change notifications for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.Services.Context;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.ViewModels.Messages;
using InstallApp.CoreNew.ViewModels.TestLock;

namespace InstallApp.CoreNew.ViewModels.AdjustTx
{
    public class AdjustTxItemViewModel : UnitItemViewModel
    {
        private readonly IAppContext _appContext;
        private readonly IUnitsManager _unitsManager;
        public readonly int? JobAddressId;
        public readonly BluetoothProtocolType ProtocolType;
        private bool _isAdjustable;
        private bool _hasDetectedTxStrength;
        private int _leTxValue;
        private int _classicMaxTxValue;
        private int _classicDefaultTxValue;
        /// <summary>
        /// Starts empty so the percentage and Show properties can be read before the unit lookup
        /// finishes.
        /// </summary>
        private List<int> _acceptableTxValues = new List<int>();
        private string _secondLineText;
        private int? _signalStrength;
        /// <summary>
        /// Latest raw LE reading. SignalStrength holds the smoothed average for LE and the raw
        /// reading for Classic.
        /// </summary>
        private int? _momentumSignalStrength;
        private readonly CancellationTokenSource _checkSignalStrengthDataAgeCancellationTokenSource = new CancellationTokenSource();
        private readonly CancellationTokenSource _getUnitCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Timestamped LE RSSI samples, oldest first. Both the reading path and the ageing loop use
        /// this list, so every access locks on it.
        /// </summary>
        private readonly List<Tuple<DateTime, int>> _signalStrengthData = new List<Tuple<DateTime, int>>();
        private Unit _unit;

        /// <summary>
        /// LE items get a single TX value; the list view passes the value that discovery reports.
        /// </summary>
        public AdjustTxItemViewModel(IUnitsManager unitsManager, IAppContext appContext, ulong longBluetoothAddress, bool isTracked, int? jobAddressId, int? leTxValue)
            : this(unitsManager, appContext, longBluetoothAddress, jobAddressId, BluetoothProtocolType.LE, isTracked, leTxValue, null, null)
        {
        }

        public AdjustTxItemViewModel(IUnitsManager unitsManager, IAppContext appContext, ulong longBluetoothAddress, bool isTracked, int? jobAddressId, int? maxClassicTxValue, int? defaultClassicTxValue)
            : this(unitsManager, appContext, longBluetoothAddress, jobAddressId, BluetoothProtocolType.Classic, isTracked, null, maxClassicTxValue, defaultClassicTxValue)
        {
        }

        /// <summary>
        /// Only the TX values for the chosen protocol are applied, and only when given. Each
        /// assignment goes through its setter, which also sets HasDetectedTxStrength, so an item
        /// built with nulls stays undetected.
        /// </summary>
        private AdjustTxItemViewModel(IUnitsManager unitsManager, IAppContext appContext, ulong longBluetoothAddress, int? jobAddressId, BluetoothProtocolType protocolType, bool isTracked, int? leTxValue, int? maxClassicTxValue, int? defaultClassicTxValue)
            : base(longBluetoothAddress)
        {
            _unitsManager = unitsManager;
            _appContext = appContext;
            JobAddressId = jobAddressId;
            ProtocolType = protocolType;
            IsTracked = isTracked;
            if (ProtocolType == BluetoothProtocolType.LE)
            {
                if (leTxValue != null)
                {
                    LeTxValue = leTxValue.Value;
                }
            }
            else
            {
                if (maxClassicTxValue != null)
                {
                    ClassicMaxTxValue = maxClassicTxValue.Value;
                }

                if (defaultClassicTxValue != null)
                {
                    ClassicDefaultTxValue = defaultClassicTxValue.Value;
                }
            }

            // Both calls are async void and return at their first await, so the constructor does
            // not wait for the lookup or the loop.
            GetUnitType();
            CheckSignalStrengthDataAge();
        }

        /// <summary>
        /// Allowed TX settings, in the order that defines the percentage scale; GetUnitType
        /// replaces the list once.
        /// </summary>
        public List<int> AcceptableTxValues
        {
            get => _acceptableTxValues;

            private set
            {
                _acceptableTxValues = value;
                RaisePropertyChanged(() => ShowLeValue);
                RaisePropertyChanged(() => ShowClassicValue);
                RaisePropertyChanged(() => LeTxPercentage);
                RaisePropertyChanged(() => ClassicDefaultTxPercentage);
                RaisePropertyChanged(() => ClassicMaxTxPercentage);
            }
        }

        public bool IsTracked { get; set; }

        public Unit Unit
        {
            get => _unit;

            set
            {
                _unit = value;
                RaisePropertyChanged(nameof(Unit));
                RaisePropertyChanged(() => ShowLeValue);
                RaisePropertyChanged(() => ShowClassicValue);
            }
        }

        public string SecondLineText
        {
            get => _secondLineText;
            private set
            {
                _secondLineText = value;
                RaisePropertyChanged(nameof(SecondLineText));
            }
        }

        public bool IsAdjustable
        {
            get => _isAdjustable;
            private set
            {
                _isAdjustable = value;
                RaisePropertyChanged(nameof(IsAdjustable));
                RaisePropertyChanged(() => ShowLeValue);
                RaisePropertyChanged(() => ShowClassicValue);
            }
        }

        public bool HasDetectedTxStrength
        {
            get => _hasDetectedTxStrength;

            set
            {
                _hasDetectedTxStrength = value;
                RaisePropertyChanged(nameof(HasDetectedTxStrength));
                RaisePropertyChanged(() => ShowLeValue);
                RaisePropertyChanged(() => ShowClassicValue);
            }
        }

        /// <summary>
        /// A value is shown only when the unit uses this protocol, a TX value is known, the lookup
        /// marked the unit adjustable and the allowed list is non-empty.
        /// </summary>
        public bool ShowLeValue => ProtocolType == BluetoothProtocolType.LE && HasDetectedTxStrength && IsAdjustable && AcceptableTxValues.Any();
        public bool ShowClassicValue => ProtocolType == BluetoothProtocolType.Classic && HasDetectedTxStrength && IsAdjustable && AcceptableTxValues.Any();

        public int LeTxValue
        {
            get => _leTxValue;

            set
            {
                _leTxValue = value;
                // Any assigned value, including 0, counts as detected.
                HasDetectedTxStrength = true;
                RaisePropertyChanged(() => LeTxPercentage);
            }
        }

        /// <summary>
        /// The value's position in the allowed list, scaled to 0–100. With allowed values [0, 4, 8]
        /// and LeTxValue 4, index 1 / (3 − 1) × 100 = 50. A value not in the list gives index −1
        /// and a negative result, and a one-item list gives 0/0, which is NaN for doubles.
        /// </summary>
        public double LeTxPercentage => (AcceptableTxValues.IndexOf(LeTxValue) / (double)(AcceptableTxValues.Count - 1)) * 100;

        public int ClassicMaxTxValue
        {
            get => _classicMaxTxValue;

            set
            {
                _classicMaxTxValue = value;
                HasDetectedTxStrength = true;
                RaisePropertyChanged(() => ClassicMaxTxPercentage);
            }
        }

        public double ClassicMaxTxPercentage => (AcceptableTxValues.IndexOf(ClassicMaxTxValue) / (double)(AcceptableTxValues.Count - 1)) * 100;

        public int ClassicDefaultTxValue
        {
            get => _classicDefaultTxValue;

            set
            {
                _classicDefaultTxValue = value;
                HasDetectedTxStrength = true;
                RaisePropertyChanged(() => ClassicDefaultTxPercentage);
            }
        }

        public double ClassicDefaultTxPercentage => (AcceptableTxValues.IndexOf(ClassicDefaultTxValue) / (double)(AcceptableTxValues.Count - 1)) * 100;

        public int? SignalStrength
        {
            get => _signalStrength;
            set
            {
                _signalStrength = value;
                RaisePropertyChanged(nameof(SignalStrength));
            }
        }

        public int? MomentumSignalStrength
        {
            get => _momentumSignalStrength;

            set
            {
                _momentumSignalStrength = value;
                RaisePropertyChanged(nameof(MomentumSignalStrength));
            }
        }

        /// <summary>
        /// Largest entry of the unit's ClassicDeltas, or 0 if the lookup never set it.
        /// </summary>
        public int MaxTxDifference { get; private set; }

        /// <summary>
        /// Fire-and-forget lookup that fills Unit, SecondLineText, AcceptableTxValues, IsAdjustable
        /// and MaxTxDifference. Every exception is caught here, since one escaping an async void
        /// method would be raised on the synchronization context.
        /// </summary>
        private async void GetUnitType()
        {
            try
            {
                Unit = await _unitsManager.CheckUnitToBeTXAdjustedAsync(_getUnitCancellationTokenSource.Token, BluetoothAddress, JobAddressId);
                // Classic units need only a known Id; LE units also need the unit to report its LE
                // TX strength as adjustable.
                var isUnitSupported = Unit.Id != null && (ProtocolType != BluetoothProtocolType.LE || Unit.IsLETxStrengthAdjustable);
                var isUnitHaveType = Unit.UnitType != null;

                // Text priority: unsupported first, then a missing unit type, otherwise the unit
                // type's name.
                if (!isUnitSupported)
                {
                    SecondLineText = Strings.Shared.Unavailable;
                }
                else if (!isUnitHaveType)
                {
                    SecondLineText = Strings.Shared.UnitTypeNotSupported;
                }
                else
                {
                    SecondLineText = Unit.UnitType.ToString();
                }

                try
                {
                    // An exception while reading the config is swallowed. The list then keeps its
                    // previous, initially empty, value, which makes IsAdjustable false below.
                    if (isUnitSupported && isUnitHaveType)
                    {
                        AcceptableTxValues = ProtocolType == BluetoothProtocolType.LE ? Unit.TxSignalStrengthConfig.LeValues.ToList() : Unit.TxSignalStrengthConfig.ClassicValues.ToList();
                    }
                }
                catch (Exception)
                {
                }

                IsAdjustable = isUnitSupported && isUnitHaveType && AcceptableTxValues != null && AcceptableTxValues.Any();

                try
                {
                    // Max throws on an empty ClassicDeltas sequence. The catch then leaves
                    // MaxTxDifference at its previous value, which is 0 at first.
                    MaxTxDifference = Unit.TxSignalStrengthConfig.ClassicDeltas.Max();
                }
                catch
                {
                }
            }
            catch (UnavailableOfflineException)
            {
                // Offline lookups get their own message. Cancellation from CancelLoading, and any
                // other error, leave the text unchanged.
                SecondLineText = Strings.Shared.UnavailableInOffline;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cancels the lookup and the LE ageing loop. The sources are never recreated, so neither
        /// task restarts for this item.
        /// </summary>
        public override void CancelLoading()
        {
            _getUnitCancellationTokenSource?.Cancel();
            _checkSignalStrengthDataAgeCancellationTokenSource?.Cancel();
            base.CancelLoading();
        }

        /// <summary>
        /// LE readings update the momentary value at once and are stored for averaging, but null
        /// readings are not stored. Classic readings go straight to SignalStrength without
        /// smoothing.
        /// </summary>
        public void ConsiderNewSignalStrength(int? rssi)
        {
            if (ProtocolType == BluetoothProtocolType.LE)
            {
                MomentumSignalStrength = rssi;

                if (rssi != null)
                {
                    lock (_signalStrengthData)
                    {
                        _signalStrengthData.Add(Tuple.Create(DateTime.Now, rssi.Value));
                    }
                }
            }
            else
            {
                SignalStrength = rssi;
            }
        }

        /// <summary>
        /// Trims the oldest samples down to the configured packet limit, then averages the rest;
        /// with a limit of 5 and 7 samples, the first 2 are removed. Math.Round uses banker's
        /// rounding, so samples −60 and −61 average −60.5 and give −60.
        /// </summary>
        private int? CalculateAverageSignalStrength()
        {
            lock (_signalStrengthData)
            {
                var dataOverflow = _signalStrengthData.Count - _appContext.MobileConfig.LEAdvertisingPacketLimit;
                if (dataOverflow > 0)
                {
                    _signalStrengthData.RemoveRange(0, dataOverflow);
                }

                try
                {
                    // Average throws InvalidOperationException on an empty sequence, so having no
                    // samples yields null.
                    return (int)Math.Round(_signalStrengthData.Select(item => item.Item2).Average());
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Runs only for LE items, once per second until its token is cancelled. The cancellation
        /// exception from Task.Delay ends the loop through the catch below.
        /// </summary>
        private async void CheckSignalStrengthDataAge()
        {
            if (ProtocolType == BluetoothProtocolType.Classic)
            {
                return;
            }

            try
            {
                while (true)
                {
                    await Task.Delay(1000, _checkSignalStrengthDataAgeCancellationTokenSource.Token);

                    lock (_signalStrengthData)
                    {
                        // Samples older than three seconds are dropped. If nothing arrived in the
                        // last second, the momentary value is cleared, so a silent unit shows no
                        // live reading.
                        _signalStrengthData.RemoveAll(item => item.Item1 < DateTime.Now.AddSeconds(-3));
                        if (!_signalStrengthData.Any() || _signalStrengthData.Last().Item1 < DateTime.Now.AddSeconds(-1))
                        {
                            MomentumSignalStrength = null;
                        }
                    }

                    // Called outside the sample lock; CalculateAverageSignalStrength takes the
                    // lock itself and may also trim the list by count.
                    SignalStrength = CalculateAverageSignalStrength();
                }
            }
            catch
            {
            }
        }
    }
}
