/*
 * Key record from JSON that nests the customer, department, user and address objects it refers to;
 * Json.NET leaves any missing one null.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
	public class Key
	{
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "customer")]
		public Customer Customer { get; set; }

		[JsonProperty(PropertyName = "department")]
		public Department Department { get; set; }

		[JsonProperty(PropertyName = "user")]
		public User User { get; set; }

		[JsonProperty(PropertyName = "address")]
		public Address Address { get; set; }
	}
}
