/*
 * Holds one authentication provider as read from JSON by Newtonsoft.Json. The display name and
 * icon URL arrive in public fields and are exposed again through read-only properties.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
    public class AuthProvider
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name;

        [JsonProperty(PropertyName = "type")]
        public string Type;

        [JsonProperty(PropertyName = "local")]
        public bool? Local;

        [JsonProperty(PropertyName = "primary")]
        public bool? Primary;

        /// <summary>
        /// These are public fields, so Newtonsoft.Json fills them by their JsonProperty names;
        /// DisplayName and IconURL only read them back.
        /// </summary>
        [JsonProperty(PropertyName = "displayName")]
        public string _displayName;

        [JsonProperty(PropertyName = "iconUrl")]
        public string _iconURL;

        public string IconURL
        {
            get { return _iconURL; }
        }
        public string DisplayName
        {
            get { return _displayName; }
        }
    }
}
