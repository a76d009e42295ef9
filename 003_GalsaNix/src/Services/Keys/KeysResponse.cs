/*
 * Holds a server reply that pairs a scan interval with a list of per-unit key configurations.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalsaNix.Services.Keys
{
	class KeysResponse
	{
		[JsonProperty(PropertyName = "leScanInterval")]
		public int ScanInterval { get; set; }

		[JsonProperty(PropertyName = "keys")]
		public List<UnitKey> Keys { get; set; }
	}
}
