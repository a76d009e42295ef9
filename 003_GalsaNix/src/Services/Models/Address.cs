/*
 * Describes an address as a JSON object, with the Unit it belongs to nested under "unit"; Key
 * refers to it, and no field is checked.
 */
using System;
using Newtonsoft.Json;
namespace GalsaNix.Services.Models
{
	public class Address
	{
		[JsonProperty (PropertyName = "id")]
		public int Id { get; set; }

		[JsonProperty (PropertyName = "name")]
		public String Name { get; set; }

		[JsonProperty (PropertyName = "shortName")]
		public String ShortName { get; set; }

		[JsonProperty (PropertyName = "street")]
		public String Street { get; set; }

		[JsonProperty (PropertyName = "unit")]
		public Unit Unit { get; set; }

		[JsonProperty (PropertyName = "country")]
		public String Country { get; set; }
	}
}
