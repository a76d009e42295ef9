/*
 * Describes a product as sent in JSON: identifying and descriptive strings, part numbers, three
 * typed status and mode fields and a nested InstallationGuide. Json.NET fills each from its key
 * and leaves absent ones null or at their defaults.
 */
using System;
using Newtonsoft.Json;
using GalsaNix.Services.Keys;
using GalsaNix.Utils;

namespace GalsaNix.Services.Models
{
	public class Product
	{
		/// <summary>
		/// Nullable, so a missing or null id stays null instead of becoming 0.
		/// </summary>
		[JsonProperty(PropertyName = "id")]
		public int? Id { get; set; }

		[JsonProperty (PropertyName = "name")]
		public String Name { get; set; }

		[JsonProperty (PropertyName = "shortName")]
		public String ShortName { get; set; }

		[JsonProperty (PropertyName = "type")]
		public String Type { get; set; }

		[JsonProperty (PropertyName = "description")]
		public String Description { get; set; }

		[JsonProperty (PropertyName = "condition")]
		public String Condition { get; set; }

		[JsonProperty (PropertyName = "version")]
		public String Version { get; set; }

		[JsonProperty (PropertyName = "subversion")]
		public String Subversion { get; set; }

		[JsonProperty (PropertyName = "chip")]
		public String Chip { get; set; }

		/// <summary>
		/// Stays null, not an empty array, when the JSON has no partNumbers.
		/// </summary>
		[JsonProperty (PropertyName = "partNumbers")]
		public string[] PartNumbers { get; set; }

		/// <summary>
		/// These three typed fields have no converter attribute, unlike the enum fields elsewhere,
		/// so Json.NET reads them with its default handling for their types.
		/// </summary>
		[JsonProperty (PropertyName = "lockCommandStatus")]
		public LockCommandStatus LockCommandStatus { get; set; }

		[JsonProperty (PropertyName = "btMode")]
		public BtMode BtMode { get; set; }

		[JsonProperty (PropertyName = "powerSupplyType")]
		public PowerSupplyType PowerSupplyType { get; set; }

		[JsonProperty (PropertyName = "installationGuide")]
		public InstallationGuide InstallationGuide { get; set; }
	}
}
