/*
 * Holds one access log record that is read from and written to JSON under the camel-case keys set
 * by the attributes, and ToString turns it into one line of text.
 */
using System;
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
	public class AccessLog
	{
		/// <summary>
		/// Marked JsonIgnore, so it is never written to or read from JSON.
		/// </summary>
		[JsonIgnore]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "bluetoothAddress")]
		public string BluetoothAddress { get; set; }

		[JsonProperty(PropertyName = "message")]
		public string Message { get; set; }

		[JsonProperty(PropertyName = "type")]
		public int Type { get; set; }

		[JsonProperty(PropertyName = "date")]
		public long Date { get; set; }

		public override string ToString ()
		{
			// Order is date, type, message, address; a null Message or BluetoothAddress prints as
			// empty text.
			return String.Format("Log record {0} : {1} {2} {3}", Date, Type, Message, BluetoothAddress);
		}
	}
}
