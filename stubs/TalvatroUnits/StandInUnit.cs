// Stand-in for a door unit (a device): its keys and its own state, and the commands it carries out on that state.
// The protocol a phone speaks with it is in UnitLink, the firmware upload in UnitDfu.
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.Utils;

namespace TalvatroUnits
{
    public class StandInUnit
    {
        /// <summary>How far the time a command carries may be from the unit's clock.</summary>
        public static readonly TimeSpan ClockTolerance = TimeSpan.FromMinutes(5);

        readonly Dictionary<TalvatroUnitCommandDataType, byte[]> otherValues = new Dictionary<TalvatroUnitCommandDataType, byte[]>();

        public int Id { get; set; }
        /// <summary>12 hex digits, upper case.</summary>
        public string BluetoothAddress { get; set; }
        public byte[] AuthenticationKey { get; set; }
        public byte[] KeyDeriveKey { get; set; }
        public string Pincode { get; set; }
        public string QrCode { get; set; }
        public Version SoftwareVersion { get; set; }
        public Version HardwareVersion { get; set; }
        public UnitType HardwareType { get; set; }
        public BtMode BtMode { get; set; }
        public int TxPower { get; set; }
        public int TxPowerBle { get; set; }
        public int BatteryVoltage { get; set; }
        public int LedMask { get; set; }
        public int ConnectionCounter { get; set; }
        /// <summary>Seconds the door stays open and the delay before it opens.</summary>
        public int OpenTime { get; set; } = 5;
        public int OpenDelay { get; set; }
        public bool IsOpen { get; set; }
        public bool IsLocked { get; set; } = true;
        /// <summary>The unit's own 16-byte id, sent in the AKEP hello.</summary>
        public byte[] ServerId { get; } = Utilities.CreateRandomBytes(16);

        /// <summary>Firmware below 4.00 speaks DECEP, the rest AKEP.</summary>
        public bool SpeaksDecep => SoftwareVersion < new Version(4, 0);

        /// <summary>Carries out an AKEP command and gives its result data; ok is false when the unit refuses it.</summary>
        public byte[] Execute(TalvatroUnitCommandType type, byte[] data, out bool ok)
        {
            lock (this)
            {
                switch (type)
                {
                    case TalvatroUnitCommandType.Open:
                    case TalvatroUnitCommandType.Lock:
                        ok = MayOpenOrLock(data);
                        if (ok) Apply(type == TalvatroUnitCommandType.Open);
                        return ok ? Utilities.CombineByteArrays(OpenDelay.GetBytes(), OpenTime.GetBytes()) : new byte[8];
                    case TalvatroUnitCommandType.Read:
                    case TalvatroUnitCommandType.Write:
                        var dataType = (TalvatroUnitCommandDataType)data.GetInt16();
                        ok = type == TalvatroUnitCommandType.Read || Write(dataType, data.Skip(2).ToArray());
                        var value = ok ? Read(dataType) : null;
                        ok = value != null;
                        return Utilities.CombineByteArrays(((short)dataType).GetBytes(), value);
                    default:
                        ok = false;
                        return new byte[0];
                }
            }
        }

        /// <summary>The DECEP open: the time must be near the unit's clock; answers openTime ‖ delay, 0/0 when refused.</summary>
        public byte[] OpenDecep(int openTime, int delay, DateTime time)
        {
            lock (this)
            {
                if (!IsNow(time) || (openTime == 0 && delay == 0))
                    return new byte[8];
                Apply(true);
                return Utilities.CombineByteArrays(openTime.GetBytes(), delay.GetBytes());
            }
        }

        /// <summary>What a DFU upload leaves behind once activated.</summary>
        public void Activate(Version softwareVersion)
        {
            lock (this)
                SoftwareVersion = softwareVersion;
        }

        void Apply(bool open)
        {
            IsOpen = open;
            IsLocked = !open;
        }

        // Open/lock data: year:int16, month, day, hour, minute, second ‖ CMAC of the pincode ‖ 4 zero bytes ‖ valid block.
        bool MayOpenOrLock(byte[] data)
        {
            if (data.Length < 27)
                return false;
            DateTime time;
            try
            {
                time = new DateTime(data.GetInt16(), data[2], data[3], data[4], data[5], data[6], DateTimeKind.Utc);
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
            var challenge = ProtocolUtilities.GenerateOmac(ProtocolUtilities.SALT_CHALLENGE_USER, (Pincode ?? string.Empty).GetBytes());
            return IsNow(time) && challenge.SequenceEqual(data.Skip(7).Take(16));
        }

        static bool IsNow(DateTime time) => (time - DateTime.UtcNow).Duration() <= ClockTolerance;

        // The value a read answers with, as the unit holds it; null for a parameter the unit does not have.
        byte[] Read(TalvatroUnitCommandDataType dataType)
        {
            switch (dataType)
            {
                case TalvatroUnitCommandDataType.HardwareType:
                    return ((short)HardwareType).GetBytes();
                case TalvatroUnitCommandDataType.SoftwareVersion:
                    return new[] { (byte)SoftwareVersion.Major, (byte)SoftwareVersion.Minor };
                case TalvatroUnitCommandDataType.HardwareVersion:
                    return new[] { (byte)HardwareVersion.Major, (byte)HardwareVersion.Minor };
                case TalvatroUnitCommandDataType.BatteryStatus:
                    return ((short)BatteryVoltage).GetBytes();
                case TalvatroUnitCommandDataType.TxSignalStrength:
                    return new[] { (byte)TxPower };
                case TalvatroUnitCommandDataType.TxSignalStrengthBLE:
                    return new[] { (byte)TxPowerBle };
                case TalvatroUnitCommandDataType.LedMask:
                    return LedMask.GetBytes();
                case TalvatroUnitCommandDataType.ConnectionCounter:
                    return ConnectionCounter.GetBytes();
                default:
                    byte[] value;
                    return otherValues.TryGetValue(dataType, out value) ? value : null;
            }
        }

        bool Write(TalvatroUnitCommandDataType dataType, byte[] value)
        {
            var number = value.Length == 1 ? value[0] : value.Length == 2 ? value.GetInt16() : value.Length == 4 ? value.GetInt32() : (int?)null;
            switch (dataType)
            {
                case TalvatroUnitCommandDataType.HardwareType:
                    if (value.Length != 2 || !Enum.IsDefined(typeof(UnitType), (int)number)) return false;
                    HardwareType = (UnitType)number;
                    return true;
                case TalvatroUnitCommandDataType.TxSignalStrength:
                case TalvatroUnitCommandDataType.TxSignalStrengthBLE:
                case TalvatroUnitCommandDataType.LedMask:
                    if (number == null) return false;
                    if (dataType == TalvatroUnitCommandDataType.TxSignalStrength) TxPower = number.Value;
                    else if (dataType == TalvatroUnitCommandDataType.TxSignalStrengthBLE) TxPowerBle = number.Value;
                    else LedMask = number.Value;
                    return true;
                case TalvatroUnitCommandDataType.TimeoutsEnc:
                    otherValues[dataType] = value;
                    return true;
                default:
                    return false;
            }
        }
    }
}
