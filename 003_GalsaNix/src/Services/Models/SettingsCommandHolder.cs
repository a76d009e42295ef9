/*
 * Internal JSON envelope that pairs an OnlineCommand with the TalvatroLockSettings carried under
 * "settings".
 */
using Newtonsoft.Json;
using GalsaNix.Services.OnlineOpening;

namespace GalsaNix.Services.Models
{
	internal class SettingsCommandHolder
	{
		[JsonProperty(PropertyName = "onlineCommand")]
		public OnlineCommand OnlineCommand { get; set; }

		[JsonProperty(PropertyName = "settings")]
		public TalvatroLockSettings TalvatroLockSettings { get; set; }
	}
}
