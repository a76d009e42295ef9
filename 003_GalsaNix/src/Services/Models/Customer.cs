/*
 * Customer data from JSON; Type is nullable and decoded by ExtendableEnumConverter, so it stays
 * null when absent.
 */
using Newtonsoft.Json;
using GalsaNix.Utils;


namespace GalsaNix.Services.Models
{
	public class Customer
	{
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "type")]
		[JsonConverter(typeof(ExtendableEnumConverter))]
		public CustomerType? Type { get; set; }
	}
}
