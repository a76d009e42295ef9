/*
 * A unit from JSON whose Bluetooth address and software version arrive as the raw strings X and Y.
 * BluetoothAddress and SoftwareVersion wrap those strings, and the capability flags compare
 * SoftwareVersion against fixed versions.
 */
using System;
using Newtonsoft.Json;
using GalsaNix.Utils;

namespace GalsaNix.Services.Models
{
	public class Unit
	{
		[JsonProperty(PropertyName="id")]
		public int? Id { get; set; }

		[JsonProperty(PropertyName="bluetoothAddress")]
		public string X { get; set; }

		[JsonIgnore]
		public string BluetoothAddress
		{
			// Returns X in upper case, or an empty string when X is null or empty; the setter
			// stores the value as given, so X can keep lower case.
			get { return !string.IsNullOrEmpty(X) ? X.ToUpper() : string.Empty; }
			set { X = value; }
		}

		[JsonProperty(PropertyName="type")]
		[JsonConverter(typeof(ExtendableEnumConverter))]
		public UnitType? UnitType { get; set; }

		[JsonProperty(PropertyName="softwareVersion")]
		public string Y { get; set; }

		[JsonIgnore]
		public Version SoftwareVersion
		{
			// Parses Y on every read; a null or malformed Y makes System.Version throw, and so
			// does each flag below that reads it.
			get { return new Version(Y); }
			set { Y = value.ToString(); }
		}

		[JsonProperty(PropertyName="txSignalStrengthConfig")]
		public TxSignalStrengthConfig TxSignalStrengthConfig { get; set; }

		[JsonProperty(PropertyName="product")]
		public Product Product { get; set; }

		[JsonIgnore]
		public bool IsLETxStrengthAdjustable { get {return SoftwareVersion >= new Version("4.50"); } }

		[JsonIgnore]
		public bool IsUpdatable { get {
				// True for 4.50 and above or below 2.00; for example, 3.10 gives false.
				return SoftwareVersion >= new Version("4.50") 
				|| SoftwareVersion < new Version("2.00");
			} }

		[JsonIgnore]
		public bool IsConfigurable { get {
				// Needs version 4.68 or later and one of the two unit types; a null UnitType gives
				// false.
				return SoftwareVersion >= new Version("4.68") 
					&& (UnitType == GalsaNix.Services.Models.UnitType.MOTORLOCK_V2_BLE 
						|| UnitType == GalsaNix.Services.Models.UnitType.KEYBOX_MOTORIZED_V2);
			} }
	}
}
