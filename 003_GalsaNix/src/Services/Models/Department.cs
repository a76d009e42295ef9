/*
 * Department from JSON, naming the Customer it belongs to as a nested object.
 */
using System;
using Newtonsoft.Json;
namespace GalsaNix.Services.Models
{
	public class Department
	{
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "name")]
		public String Name { get; set; }

		[JsonProperty (PropertyName = "customer")]
		public Customer Customer { get; set; }
	}
}
