/*
 * Door notification entry from JSON that links a user and a notifier, each a DoorNotificationUser,
 * with an enabled flag.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
	public class DoorNotification
	{
		[JsonProperty(PropertyName = "user")]
		public DoorNotificationUser User{get; set;}

		[JsonProperty(PropertyName = "notifier")]
		public DoorNotificationUser Notifier { get; set;}

		[JsonProperty(PropertyName = "enabled")]
		public bool Enabled { get; set;}
	}
}
