/*
 * Motor torque percentage with value equality and a Clone, the same pattern as the button and
 * buzzer settings.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
	public class MotorTorqueSettings
	{
		[JsonProperty(PropertyName = "torquePercentage")]
		public int TorquePercentage{ get; set; }
		public override bool Equals (object obj)
		{
			var other = obj as MotorTorqueSettings;
			// For a null obj or another type, other?.TorquePercentage is null and no int equals
			// it, so the result is false.
			return TorquePercentage == other?.TorquePercentage;
		}

		public MotorTorqueSettings Clone() {
			return new MotorTorqueSettings () { 
				TorquePercentage = TorquePercentage
			};
		}
	}
}
