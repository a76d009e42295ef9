/*
 * Role from JSON, scoped by an optional Customer and Department.
 */
using System;
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
	public class Role
	{
		[JsonProperty (PropertyName = "id")]
		public int Id { get; set;}

		[JsonProperty (PropertyName = "name")]
		public String Name { get; set; }

		[JsonProperty (PropertyName = "description")]
		public String Description { get; set; }

		[JsonProperty (PropertyName = "customer")]
		public Customer Customer { get; set; }

		[JsonProperty (PropertyName = "department")]
		public Department Department { get; set; }

		/// <summary>
		/// Derived only from Name and never serialized; true only for the exact, case-sensitive
		/// name PRIVATE_ADMIN, and false when Name is null.
		/// </summary>
		[JsonIgnore]
		public bool IsAdmin { get { return "PRIVATE_ADMIN".Equals(Name); } }
	}
}
