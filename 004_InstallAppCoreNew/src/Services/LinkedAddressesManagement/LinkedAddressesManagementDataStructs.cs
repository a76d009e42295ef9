/*
 * Describes linked-address data read from JSON: a relation joins a parent and a child address
 * under a relation type parsed by an extendable enum converter, and an autocomplete entry pairs an
 * id with a description. It also maps the relation choices offered in the UI onto these relation
 * types.
 */
using GalsaNix.Services.Models;
using Newtonsoft.Json;
using GalsaNix.Utils;

namespace InstallApp.CoreNew.Services.LinkedAddressesManagement
{
	public class AddressRelation
	{
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }
		[JsonProperty(PropertyName = "parent")]
		public Address Parent { get; set; }
		[JsonProperty(PropertyName = "child")]
		public Address Child { get; set; }
		[JsonProperty(PropertyName = "type")]
		[JsonConverter(typeof(ExtendableEnumConverter))]
		public AddressRelationType? RelationType { get; set; }
	}

	public static class UIAddressRelationTypeExtention
	{
		/// <summary>
		/// Child and Parent both give LINK, and Utility and ParentForUtility both give UTILITY, so
		/// two choices share one result; any other value gives null.
		/// </summary>
		public static AddressRelationType? ToAddressRelationType(this UIAddressRelationType self)
		{
			switch (self)
			{
				case UIAddressRelationType.Child:
				case UIAddressRelationType.Parent:
					return AddressRelationType.LINK;
				case UIAddressRelationType.Utility:
				case UIAddressRelationType.ParentForUtility:
					return AddressRelationType.UTILITY;
				case UIAddressRelationType.DoubleDoor:
					return AddressRelationType.DOUBLE_DOOR;
				default:
					return null;
			}
		}
	}

	public class Autocomplete
	{
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }
		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }
	}
}
