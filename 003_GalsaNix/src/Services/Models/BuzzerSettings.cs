/*
 * Buzzer settings read from JSON, compared by value over both fields and copied into a new
 * instance by Clone.
 */
using Newtonsoft.Json;
using GalsaNix.Utils;

namespace GalsaNix.Services.Models
{
	public class BuzzerSettings
	{
		[JsonProperty(PropertyName = "buzzerActive")]
		[JsonConverter(typeof(ExtendableEnumConverter))]
		public BuzzerActiveType? BuzzerActiveType { get; set; }

		[JsonProperty(PropertyName = "buzzerVolume")]
		public int BuzzerVolume{ get; set; }

		public override bool Equals (object obj)
		{
			var other = obj as BuzzerSettings;
			// A null obj or another type makes other?.BuzzerVolume null, which no int equals, so
			// such input gives false.
			return BuzzerActiveType == (other?.BuzzerActiveType) &&
				BuzzerVolume == (other?.BuzzerVolume);
		}

		public BuzzerSettings Clone() {
			return new BuzzerSettings () { 
				BuzzerActiveType = BuzzerActiveType,
				BuzzerVolume = BuzzerVolume
			};
		}
	}
}
