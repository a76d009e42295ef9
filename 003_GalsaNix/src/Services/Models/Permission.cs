/*
 * Permission from JSON tying a nullable permission type, decoded by ExtendableEnumConverter, to a
 * Department.
 */
using Newtonsoft.Json;
using GalsaNix.Utils;

namespace GalsaNix.Services.Models
{
	/**
	 * Permission model class
	 */
	public class Permission
	{
		[JsonProperty (PropertyName = "id")]
		public int Id { get; set;}

		[JsonProperty (PropertyName = "department")]
		public Department Department { get; set;}

		[JsonProperty (PropertyName = "type")]
		[JsonConverter(typeof(ExtendableEnumConverter))]
		public PermissionType? Type { get; set; }
	}
}
