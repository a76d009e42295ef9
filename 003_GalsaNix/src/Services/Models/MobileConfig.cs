/*
 * Mobile app settings read from one JSON object, mostly integer values for Bluetooth cycles,
 * timeouts and scanning, with feature flags and a help link. Json.NET leaves a missing integer at
 * 0 and a missing flag at false, while MobileMode, decoded by ExtendableEnumConverter, stays null.
 */
using Newtonsoft.Json;
using GalsaNix.Utils;

namespace GalsaNix.Services.Models
{
	public class MobileConfig
	{

		[JsonProperty(PropertyName = "aeDumpLogtime")]
		public int AeDumpLogtime{ get; set; }

		[JsonProperty(PropertyName = "bluetoothCycle")]
		public int BluetoothCycle{ get; set; }

		[JsonProperty(PropertyName = "bluetoothTimeout")]
		public int BluetoothTimeout{ get; set; }

		[JsonProperty(PropertyName = "keyReactivate")]
		public int KeyReactivate{ get; set; }

		[JsonProperty(PropertyName = "scantime")]
		public int ScanTime{ get; set; }

		[JsonProperty(PropertyName = "postOpenDelay")]
		public int PostOpenDelay{ get; set; }

		[JsonProperty(PropertyName = "mobileMode")]
		[JsonConverter(typeof(ExtendableEnumConverter))]
		public MobileMode? MobileMode { get; set; }

		[JsonProperty(PropertyName = "scanCycles")]
		public int ScanCycles { get; set;}

		[JsonProperty(PropertyName = "leAdvertisingPacketLimit")]
		public int LEAdvertisingPacketLimit{ get; set; }

		[JsonProperty(PropertyName = "changePasswordAllowed")]
		public bool ChangePasswordAllowed { get; set;}

		[JsonProperty(PropertyName = "helpLink")]
		public string HelpLink { get; set; }

		[JsonProperty(PropertyName = "greylistPeriod")]
		public int GreylistPeriod { get; set; }

		/// <summary>
		/// Bound to the JSON key "showDoorNames", which differs from the property name, so renaming
		/// the property leaves the wire format unchanged.
		/// </summary>
		[JsonProperty(PropertyName = "showDoorNames")]
		public bool ShowDoorSelector { get; set; }

		/// <summary>
		/// Read from "displayMaterials"; the server must match the JSON key, not the property name.
		/// </summary>
		[JsonProperty(PropertyName = "displayMaterials")]
		public bool ShowToolBundles { get; set; }
	}
}
