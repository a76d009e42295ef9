/*
 * Button settings read from JSON, with value equality over both fields and a Clone that copies
 * them into a new instance.
 */
using Newtonsoft.Json;
using GalsaNix.Utils;

namespace GalsaNix.Services.Models
{
	public class ButtonSettings
	{
		[JsonProperty(PropertyName = "buttonActive")]
		[JsonConverter(typeof(ExtendableEnumConverter))]
		public ButtonActiveType? ButtonActiveType { get; set; }

		[JsonProperty(PropertyName = "buttonLockDelay")]
		public long ButtonLockDelay{ get; set; }

		public override bool Equals (object obj)
		{
			var other = obj as ButtonSettings;
			// For a null obj or another type, other?.ButtonLockDelay is null and a long never
			// equals null, so the result is false.
			return ButtonActiveType == (other?.ButtonActiveType) &&
				ButtonLockDelay == (other?.ButtonLockDelay);
		}

		public ButtonSettings Clone() {
			return new ButtonSettings () { 
				ButtonActiveType = ButtonActiveType,
				ButtonLockDelay = ButtonLockDelay
			};
		}
	}
}
