/*
 * Security settings from JSON: the arrays of roles and permissions, the session lifetime and
 * persistence, and the customer along with a flag for choosing one.
 */
using Newtonsoft.Json;
using Plugin.DeviceInfo;

namespace GalsaNix.Services.Models
{
	public class SecurityConfig
	{

		[JsonProperty(PropertyName = "roles")]
		public Role[] Roles { get; set; }

		[JsonProperty(PropertyName = "permissions")]
		public Permission[] Permissions { get; set; }

		[JsonProperty(PropertyName = "sessionLifetime")]
		public int SessionLifetime { get; set; }

		[JsonProperty(PropertyName = "usePersistentSession")]
		public bool UsePersistentSession { get; set; }

		[JsonProperty(PropertyName = "customer")]
		public Customer Customer { get; set; }

		/// <summary>
		/// Bound to the JSON key "customerChoice", which differs from the property name.
		/// </summary>
		[JsonProperty(PropertyName = "customerChoice")]
		public bool CustomerChoise { get; set; }
	}
}
