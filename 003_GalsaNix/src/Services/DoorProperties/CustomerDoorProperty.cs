/*
 * Holds one customer-level door-property setting as JSON. The login handler matches it to a
 * DoorPropertyDetailed by Bit and copies CanBeHidden across.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.DoorProperties
{
    public class CustomerDoorProperty
    {
        [JsonProperty(PropertyName = "bit")]
        public int Bit { get; set; }

        [JsonProperty(PropertyName = "canBeHidden")]
        public bool CanBeHidden { get; set; }
    }
}
