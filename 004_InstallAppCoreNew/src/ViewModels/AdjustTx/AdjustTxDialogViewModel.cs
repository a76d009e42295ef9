/*
 * Reads and writes one unit's TX signal strength from a dialog. The constructor seeds three list
 * positions from the row's stored values and starts a read without awaiting it. Both the read and
 * Save send one command through ExecuteAsync, which fetches the unit's key and filters the reply;
 * Apply then copies the reported values into the row and the positions. The UI works in positions,
 * and ValueAt turns a position back into a value for saving and for CanSave. Save closes through
 * CloseRequired after applying the reply, while Cancel closes without writing.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.TalvatroUnitProtocol.Akep.CommandData;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.AdjustTx
{
    /// <summary>
    /// Dialog for one unit's TX power: it reads the unit's current values, lets the user pick among
    /// the unit's acceptable values (as positions in that list) and writes them back; the row gets
    /// the values the unit then holds. An LE unit has one value; a classic unit a maximum and a
    /// default that may differ by at most MaxTxDifference.
    /// </summary>
    public class AdjustTxDialogViewModel : BaseViewModel
    {
        private readonly IUnitsManager _unitsManager;
        private readonly ITalvatroCommandExecutor _talvatroCommandExecutor;
        private readonly AdjustTxItemViewModel _item;
        /// <summary>
        /// Positions in AcceptableTxValues, not signal values; only the field or pair for the
        /// unit's protocol is used.
        /// </summary>
        private int _leTxIndex;
        private int _classicMaxTxIndex;
        private int _classicDefaultTxIndex;
        private CoreCommand _saveCommand;
        private CoreCommand _cancelCommand;

        public AdjustTxDialogViewModel(ILogService logService, IDialogManager dialogManager, IUnitsManager unitsManager,
            ITalvatroCommandExecutor talvatroCommandExecutor, AdjustTxItemViewModel item)
            : base(logService, dialogManager)
        {
            _unitsManager = unitsManager;
            _talvatroCommandExecutor = talvatroCommandExecutor;
            _item = item;
            _leTxIndex = IndexOf(item.LeTxValue);
            _classicMaxTxIndex = IndexOf(item.ClassicMaxTxValue);
            _classicDefaultTxIndex = IndexOf(item.ClassicDefaultTxValue);
            // Not awaited, so the constructor returns at once and the positions are replaced when
            // the unit answers.
            ReadAsync();
        }

        public event EventHandler CloseRequired;

        public string BluetoothAddress => _item.BluetoothAddress;

        public AdjustTxItemViewModel Item => _item;

        public bool IsLe => _item.ProtocolType == BluetoothProtocolType.LE;

        public int MaxIndex => _item.AcceptableTxValues.Count - 1;

        public int LeTxIndex
        {
            get { return _leTxIndex; }
            set
            {
                // Unlike the classic setters this does not refresh SaveCommand, since CanSave
                // ignores the LE position.
                _leTxIndex = value;
                RaisePropertyChanged(() => LeTxIndex);
            }
        }

        public int ClassicMaxTxIndex
        {
            get { return _classicMaxTxIndex; }
            set
            {
                _classicMaxTxIndex = value;
                RaisePropertyChanged(() => ClassicMaxTxIndex);
                // CanSave compares the two classic values, so a change of either position must
                // re-evaluate Save.
                _saveCommand?.RaiseCanExecuteChanged();
            }
        }

        public int ClassicDefaultTxIndex
        {
            get { return _classicDefaultTxIndex; }
            set
            {
                _classicDefaultTxIndex = value;
                RaisePropertyChanged(() => ClassicDefaultTxIndex);
                _saveCommand?.RaiseCanExecuteChanged();
            }
        }

        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new CoreCommand(Save, CanSave));

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new CoreCommand(() => CloseRequired?.Invoke(this, EventArgs.Empty)));

        protected override void OnIsBusyChanged()
        {
            base.OnIsBusyChanged();
            // CanSave depends on IsBusy, so Save is re-evaluated whenever the busy state flips.
            _saveCommand?.RaiseCanExecuteChanged();
        }

        private bool CanSave()
        {
            // With a limit of 4, maximum 4 and default 0 may be saved, but maximum 4 and default
            // -4 may not.
            return !IsBusy && (IsLe || Math.Abs(ValueAt(ClassicMaxTxIndex) - ValueAt(ClassicDefaultTxIndex)) <= _item.MaxTxDifference);
        }

        private async void ReadAsync()
        {
            await LoadAsync(async cancellationToken =>
            {
                // The read command must match the protocol, because ExecuteAsync keeps only the
                // reply of the matching data type.
                var type = IsLe ? TalvatroServerCommandType.GetTxSignalStrengthBle : TalvatroServerCommandType.GetTxSignalStrength;
                Apply(await ExecuteAsync(cancellationToken, new TalvatroServerCommand { Type = (int)type }));
            });
        }

        /// <summary>
        /// An LE value is written as a number; the classic pair as its two bytes, maximum first.
        /// </summary>
        private async void Save()
        {
            await LoadAsync(async cancellationToken =>
            {
                // Each classic value goes through sbyte to byte so negatives keep their
                // two's-complement bits: maximum 4 and default -4 become bytes 4 and 252, sent as
                // Base64 "BPw=".
                var command = IsLe
                    ? new TalvatroServerCommand { Type = (int)TalvatroServerCommandType.SetTxSignalStrengthBle, Value = ValueAt(LeTxIndex).ToString() }
                    : new TalvatroServerCommand
                    {
                        Type = (int)TalvatroServerCommandType.SetTxSignalStrength,
                        Value = Convert.ToBase64String(new[] { (byte)(sbyte)ValueAt(ClassicMaxTxIndex), (byte)(sbyte)ValueAt(ClassicDefaultTxIndex) })
                    };
                Apply(await ExecuteAsync(cancellationToken, command));
                // Reached only if the command did not throw; a reply without TX data still closes
                // the dialog, leaving the row unchanged.
                CloseRequired?.Invoke(this, EventArgs.Empty);
            });
        }

        private async Task<TalvatroReadValueCommand> ExecuteAsync(CancellationToken cancellationToken, TalvatroServerCommand command)
        {
            // A unit with a job address uses that address's key, any other the detached-unit key.
            var key = _item.JobAddressId.HasValue
                ? await _unitsManager.GetKeyForUnitAsync(cancellationToken, BluetoothAddress, _item.JobAddressId)
                : await _unitsManager.GetKeyForDetachedUnitAsync(cancellationToken, BluetoothAddress);
            var results = await _talvatroCommandExecutor.ExecuteCommandsAsync(cancellationToken, key, null, new[] { command });
            // First reply of this protocol's TX data type, or null, which Apply ignores.
            return results.OfType<TalvatroReadValueCommand>().FirstOrDefault(data =>
                data.CommandOptionType == (IsLe ? TalvatroUnitCommandDataType.TxSignalStrengthBLE : TalvatroUnitCommandDataType.TxSignalStrength));
        }

        /// <summary>
        /// Takes the values the unit reported into the row and the dialog.
        /// </summary>
        private void Apply(TalvatroReadValueCommand data)
        {
            if (data == null)
                return;
            if (IsLe)
            {
                // A single byte is read as signed, so 0xFC gives -4; any other length falls back
                // to Value, or 0 when that is null.
                _item.LeTxValue = data.Data.Length == 1 ? (sbyte)data.Data[0] : data.Value.GetValueOrDefault();
                LeTxIndex = IndexOf(_item.LeTxValue);
            }
            else
            {
                // The maximum is the first byte and the default the last, so a one-byte reply sets
                // both to that byte.
                _item.ClassicMaxTxValue = (sbyte)data.Data[0];
                _item.ClassicDefaultTxValue = (sbyte)data.Data[data.Data.Length - 1];
                ClassicMaxTxIndex = IndexOf(_item.ClassicMaxTxValue);
                ClassicDefaultTxIndex = IndexOf(_item.ClassicDefaultTxValue);
            }
        }

        /// <summary>
        /// A value missing from the list (IndexOf gives -1) or a null list maps to position 0, so
        /// the first acceptable value is shown.
        /// </summary>
        private int IndexOf(int value) => Math.Max(0, _item.AcceptableTxValues?.IndexOf(value) ?? 0);

        /// <summary>
        /// Clamps the position into 0..MaxIndex: with five values, 7 reads position 4 and -1 reads
        /// position 0.
        /// </summary>
        private int ValueAt(int index) => _item.AcceptableTxValues[Math.Min(Math.Max(index, 0), MaxIndex)];
    }
}
