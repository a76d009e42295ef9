using System;
using Newtonsoft.Json;

namespace GalsaNix.Utils
{
    /// <summary>
    /// Writes an enum as its name and reads it back from a name or a number. A value the enum
    /// doesn't know reads as null, so a newer server can add values without breaking the app.
    /// </summary>
    public class ExtendableEnumConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return (Nullable.GetUnderlyingType(objectType) ?? objectType).IsEnum;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var enumType = Nullable.GetUnderlyingType(objectType) ?? objectType;
            object result = null;
            if (reader.TokenType == JsonToken.String)
            {
                object parsed;
                if (Enum.TryParse(enumType, (string)reader.Value, true, out parsed) && Enum.IsDefined(enumType, parsed))
                {
                    result = parsed;
                }
            }
            else if (reader.TokenType == JsonToken.Integer)
            {
                var number = Enum.ToObject(enumType, reader.Value);
                if (Enum.IsDefined(enumType, number))
                {
                    result = number;
                }
            }
            // A non-nullable enum falls back to its default value.
            return result ?? (objectType == enumType ? Activator.CreateInstance(enumType) : null);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
            }
            else
            {
                writer.WriteValue(value.ToString());
            }
        }
    }
}
