/*
 * Gets a display text for an enum value: the Description of its EnumDescriptionAttribute when the
 * field has one, otherwise the value's own name.
 */
using System;
using System.Linq;
using System.Reflection;

namespace InstallApp.CoreNew.Helpers
{
    public static class EnumExtensions
    {
        public static string GetDisplayName(this Enum enumValue)
        {
            // The field is looked up by the value's name, so this expects a value that matches a
            // declared member.
            var descriptionAttribute = enumValue.GetType()
                .GetRuntimeField(enumValue.ToString())
                .GetCustomAttributes(typeof (EnumDescriptionAttribute), false)
                .SingleOrDefault() as EnumDescriptionAttribute;
            if (descriptionAttribute != null)
                return descriptionAttribute.Description;

            return enumValue.ToString();
        }
    }
}
