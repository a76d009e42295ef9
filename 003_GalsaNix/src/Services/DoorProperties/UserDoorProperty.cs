/*
 * Holds the user's stored preference for one property bit, which is uploaded at login. Here Bit is
 * a long, while DoorProperty.Bit is an int.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.DoorProperties
{
    public class UserDoorProperty
    {
        [JsonProperty(PropertyName = "bit")]
        public long Bit { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "value")]
        public bool Value { get; set; }

        [JsonProperty(PropertyName = "updatedDate")]
        public long UpdatedDate { get; set; }
    }
}
