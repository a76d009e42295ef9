/*
 * Three integer arrays of transmit signal strength values, classic values with their deltas and LE
 * values, nested in Unit.
 */
using Newtonsoft.Json;
namespace GalsaNix.Services.Models
{
	public class TxSignalStrengthConfig
	{
		[JsonProperty(PropertyName = "classicValues")]
		public int[] ClassicValues { get; set;}

		[JsonProperty(PropertyName = "classicDeltas")]
		public int[] ClassicDeltas { get; set;}

		[JsonProperty(PropertyName = "leValues")]
		public int[] LeValues { get; set;}
	}
}
