/*
 * A named preset of TalvatroLockSettings from JSON. ToString shows DisplayName, and two checks
 * report whether the motor settings carry bolt or latch timings.
 */
using Newtonsoft.Json;
using GalsaNix.Utils;
using GalsaNix.Services.Keys;

namespace GalsaNix.Services.Models
{
	public class UnitSettingsPreset
	{
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		[JsonProperty(PropertyName = "displayName")]
		public string DisplayName { get; set; }
		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }
		[JsonProperty(PropertyName = "condition")]
		public string Condition { get; set; }
		[JsonProperty(PropertyName = "settings")]
		public TalvatroLockSettings Settings { get; set; }

		public override string ToString ()
		{
			return DisplayName;
		}

		public bool isForBolt() {
			// Expects Settings and its MotorSettings to be set; returns true only when both bolt
			// timings are non-null.
			return Settings.MotorSettings.BoltMotorHoldTime != null 
				&& Settings.MotorSettings.BoltClutchReleaseTime != null;
		}

		public bool isForLatch() {
			// Same rule for the two latch timings; a preset can pass both checks or neither.
			return Settings.MotorSettings.LatchMotorHoldTime != null
				&& Settings.MotorSettings.LatchClutchReleaseTime != null;
		}
	}
}
