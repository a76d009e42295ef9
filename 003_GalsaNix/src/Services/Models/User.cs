/*
 * JSON shape of a user as the server sends it, mapped through the JsonProperty names. LoginConfig
 * and AppContext hold it as the current user.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
	public class User
	{
		/// <summary>
		/// AppContext.UserId reports this value, or 0 when no user is set.
		/// </summary>
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "firstName")]
		public string FirstName { get; set; }

		[JsonProperty(PropertyName = "lastName")]
		public string LastName { get; set; }

		[JsonProperty(PropertyName = "mobile")]
		public string Mobile { get; set; }

		[JsonProperty(PropertyName = "login")]
		public string Login { get; set; }

		[JsonProperty(PropertyName = "roles")]
		public Role[] Roles { get; set; }

		[JsonProperty(PropertyName = "doorNotifications")]
		public List<DoorNotification> DoorNotifications { get; set; }

		[JsonProperty(PropertyName = "customer")]
		public Customer Customer { get; set; }
	}
}
