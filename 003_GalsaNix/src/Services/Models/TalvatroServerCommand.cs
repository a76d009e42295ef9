/*
 * Command record from the server: a type code, a value, a validity window, door timings, a pincode
 * and a confirmation token. CommandType and IsMajorCommand are computed from Type and are never
 * serialized.
 */
using System;
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
	public class TalvatroServerCommand
	{
		[JsonProperty (PropertyName = "type")]
		public int Type { get; set; }

		[JsonProperty (PropertyName = "value")]
		public String Value { get; set; }

		[JsonProperty (PropertyName = "encryptValidPeriod")]
		public String EncryptValidPeriod { get; set; }

		[JsonProperty (PropertyName = "validFrom")]
		public long ValidFrom { get; set; }

		[JsonProperty (PropertyName = "validTo")]
		public long ValidTo { get; set; }

		[JsonProperty(PropertyName = "beforeDoorOpenDelay")]
		public int BeforeDoorOpenDelay { get; set; }

		[JsonProperty(PropertyName = "doorOpenTime")]
		public int OpenTime { get; set; }

		[JsonProperty (PropertyName = "pincode")]
		public String Pincode { get; set; }

		[JsonProperty (PropertyName = "confirmationToken")]
		public String ConfirmationToken { get; set; }

		[JsonIgnore]
		public TalvatroServerCommandType CommandType { get { return (TalvatroServerCommandType)(short)Type; } }

		[JsonIgnore]
		public bool IsMajorCommand { get { 
				// True only for OpenDoor and LockDoor; any other CommandType, including unnamed
				// values, gives false.
				return CommandType == TalvatroServerCommandType.OpenDoor ||
				CommandType == TalvatroServerCommandType.LockDoor; }
		}
	}
}
