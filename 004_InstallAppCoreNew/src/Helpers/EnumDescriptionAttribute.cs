/*
 * Attaches description text to enum fields, taken either directly from the argument or looked up
 * in a resource set identified by a type.
 */
using System;
using System.Text;
using System.Resources;

namespace InstallApp.CoreNew.Helpers
{
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumDescriptionAttribute : Attribute
	{

		public EnumDescriptionAttribute(string description, Type resourceType)
		{
            ResourceManager resourceManager = new ResourceManager(resourceType);
            // The description argument serves as a resource key; GetString returns null when no
            // resource has that name.
            Description = resourceManager.GetString(description);
		}

		public EnumDescriptionAttribute(string description)
		{
			Description = description;
		}

		public string Description { get; }
	}
}
