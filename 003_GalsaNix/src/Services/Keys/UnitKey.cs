/*
 * Describes one unit's key configuration as read from JSON, and derives from it the values other
 * code needs: a parsed software version, whether the unit accepts lock or open commands, the
 * Bluetooth address as a number, and which protocol applies. The derived properties are marked
 * JsonIgnore, so they are not serialized. They are recomputed from the raw fields on every access
 * rather than cached.
 */
using System;
using Newtonsoft.Json;
using System.Linq;
using GalsaNix.Services.Models;
using GalsaNix.Utils;

namespace GalsaNix.Services.Keys
{
    public class UnitKey
    {
        [JsonProperty(PropertyName = "bluetoothAddress")]
        public string StringBluetoothAddress { get; set; }

		[JsonProperty(PropertyName = "authenticationKey")]
		public byte[] AuthenticationKey { get; set; }

		[JsonProperty(PropertyName = "keyDeriveKey")]
		public byte[] KeyDeriveKey { get; set; }

		[JsonProperty(PropertyName = "commands")]
		public TalvatroServerCommand[] Commands { get; set; }

		[JsonProperty(PropertyName = "hardwareVersion")]
		public string HardwareVersion { get; set; }

        [JsonProperty(PropertyName = "unitType")]
        [JsonConverter(typeof(ExtendableEnumConverter))]
        public UnitType? UnitType { get; set; }

        [JsonProperty(PropertyName = "btMode")]
        public BtMode? Mode { get; set; }

        [JsonProperty(PropertyName = "doorOpenRepetitionDelay")]
        public int DoorOpenRepetitionDelay { get; set; }

        [JsonProperty(PropertyName = "leConnectionRetryTimes")]
        public int LeConnectionRetryTimes { get; set; }
        
        [JsonProperty(PropertyName = "leConnectionRetryTimeout")]
        public int LeConnectionRetryTimeout { get; set; }

		[JsonProperty(PropertyName = "leWriteBufferSize")]
        public int LeWriteBufferSize { get; set; }

        [JsonProperty(PropertyName = "leAdvertisingPeriod")]
        public int LeAdvertisingPeriod { get; set; }

        [JsonProperty(PropertyName = "classicScanTimeout")]
        public int ClassicScanTimeout { get; set; }
        
        /// <summary>
        /// The version is kept here as the raw string; SoftwareVersion parses it on each read and
        /// writes it back as text.
        /// </summary>
        [JsonProperty(PropertyName = "softwareVersion")]
        public string Y { get; set; }

        [JsonProperty(PropertyName = "firmwareUpdateAvailable")]
        public bool FirmwareUpdateAvailable { get; set; }
        
		[JsonProperty(PropertyName = "address")]
        public Address Address { get; set; }

		[JsonProperty(PropertyName = "addresses")]
		public Address[] Addressses { get; set; }

		[JsonProperty(PropertyName = "doorProperties")]
        public long DoorProperties { get; set; }        

		[JsonIgnore]
		public Version SoftwareVersion
		{
			get
			{
				// new Version throws if Y is null or is not a dotted numeric string such as
				// "4.01", so reading SoftwareVersion or Protocol can throw for such data.
				return new Version(Y);
			}
            set
            {
                Y = value.ToString();
            }
		}

		[JsonIgnore]
		public bool IsLockable
		{
			get
			{
				// The null-conditional together with == true makes a null Commands array count as
				// not lockable instead of throwing.
				return Commands?.Any(command => command.CommandType == TalvatroServerCommandType.LockDoor) == true;
			}
		}

        [JsonIgnore]
        public bool IsOpenable
        {
            get
            {
                return Commands?.Any(command => command.CommandType == TalvatroServerCommandType.OpenDoor) == true;
            }
        }

        [JsonIgnore]
        public ulong LongBluetoothAddress
        {
            get
            {
                // Parses the address as hexadecimal, so "1A2B" gives 6699; a string with
                // separators such as colons makes Convert throw a FormatException.
                return Convert.ToUInt64(StringBluetoothAddress, 16);
            }
        }

        [JsonIgnore]
        public ProtocolType Protocol
        {
            get
            {
                // Version compares component by component and "4.00" parses to major 4, minor 0,
                // so "3.99" gives Decep while "4.00" or "4.1" gives Akep.
                if (SoftwareVersion < new Version("4.00"))
                {
                    return ProtocolType.Decep;
                }
                else
                {
                    return ProtocolType.Akep;
                }
            }
        }
	}
}
