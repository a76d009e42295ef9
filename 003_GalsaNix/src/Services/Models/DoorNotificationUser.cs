/*
 * Pair of numeric identifiers that DoorNotification uses for its user and notifier.
 */
using Newtonsoft.Json;
namespace GalsaNix.Services.Models
{
	public class DoorNotificationUser
	{
		[JsonProperty (PropertyName = "id")]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "userId")]
		public int UserId { get; set; }
	}
}
