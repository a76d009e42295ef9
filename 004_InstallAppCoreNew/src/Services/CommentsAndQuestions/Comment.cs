/*
 * Maps server comments and their typed attachments from JSON with Newtonsoft.Json. A comment's
 * "parameters" array holds AnyObject entries. Each entry is read by AnyObjectConverter, which maps
 * its "type" string to a concrete class through a fixed table and deserializes "value" as that
 * class. Entries the converter cannot read come back as null, and Comment.Parameters hides them
 * along with entries whose Value is null, so callers see only usable parameters. The converter
 * only reads: writing falls back to the serializer's default handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GalsaNix.Services.Models;
using System.Linq.Expressions;
using System.Dynamic;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.Services.ToolBundles;

namespace InstallApp.CoreNew.Services.CommentsAndQuestions
{
    public class Comment
    {
        [JsonProperty(PropertyName = "id")]
        public int? Id { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
        [JsonProperty(PropertyName = "user")]
        public User User { get; set; }
        [JsonProperty(PropertyName = "createdDate")]
        public long? CreatedDate { get; set; }
        [JsonProperty(PropertyName = "updatedDate")]
        public long? UpdatedDate { get; set; }
        [JsonProperty(PropertyName = "images")]
        public ImageModel[] Images { get; set; }
        [JsonProperty(PropertyName = "parameters")]
        public AnyObject[] ServerParameters { get; set; }

        [JsonIgnore]
        public IEnumerable<AnyObject> Parameters => ServerParameters?.Where(parameter => parameter?.Value != null);
    }

    [JsonConverter(typeof(AnyObjectConverter))]
    public class AnyObject
    {
        [JsonIgnore]
        public AnyObjectType AnyObjectValueType { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type
        {
            get { return AnyObjectValueType.ToString(); }

            // Enum.Parse is case-sensitive and throws ArgumentException for any name outside
            // AnyObjectType, so only "PerformedAction" and "ToolBundle" are accepted.
            set { AnyObjectValueType = (AnyObjectType)Enum.Parse(typeof(AnyObjectType), value); }
        }

        [JsonProperty(PropertyName = "value")]
        public object Value { get; set; }



        public enum AnyObjectType
        {
            PerformedAction,
            ToolBundle
        }
    }

    public class AnyObjectConverter : JsonConverter
    {
        /// <summary>
        /// Maps each AnyObjectType name to the assembly-qualified name of the class that the
        /// "value" token is deserialized into.
        /// </summary>
        readonly Dictionary<string, string> _namespaces;

        public AnyObjectConverter()
        {
            _namespaces = new Dictionary<string, string>
            {
                {AnyObject.AnyObjectType.PerformedAction.ToString(), typeof(PerformedAction).AssemblyQualifiedName},
                {AnyObject.AnyObjectType.ToolBundle.ToString(), typeof(ToolBundle).AssemblyQualifiedName}
            };
        }

        /// <summary>
        /// With CanWrite false, Json.NET does not call WriteJson and serializes AnyObject with its
        /// normal property handling.
        /// </summary>
        public override bool CanWrite => false;
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jsonObject = Newtonsoft.Json.Linq.JObject.Load(reader);
            var type = jsonObject["type"];
            var value = jsonObject["value"];

            // Either key missing means the entry is dropped as null rather than half-filled.
            if (type == null || value == null)
            {
                return null;
            }

            try
            {
                // {"type":"ToolBundle",...} resolves to the ToolBundle class; an unknown string
                // such as "Foo" makes the dictionary indexer throw KeyNotFoundException, which the
                // catch below turns into null.
                var objectRequestedType = Type.GetType(_namespaces[type.Value<string>()]);

                if (objectRequestedType == null)
                {
                    return null;
                }

                var parameter = new AnyObject
                {
                    Type = objectRequestedType.Name,
                    Value = value.ToObject(objectRequestedType, serializer)
                };

                return parameter;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }
    }
}
