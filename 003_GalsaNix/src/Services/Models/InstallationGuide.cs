/*
 * Type and subtype strings of an installation guide, nested inside Product under
 * "installationGuide".
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
	public class InstallationGuide
	{
		[JsonProperty(PropertyName = "type")]
		public string Type { get; set;}

		[JsonProperty(PropertyName = "subtype")]
		public string Subtype { get; set; }
	}
}
