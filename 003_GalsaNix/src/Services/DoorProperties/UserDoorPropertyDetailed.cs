/*
 * Holds the server's reply to the user-preference PUT. It adds priority, hiding, action types and
 * display text to UserDoorProperty, though the login handler uses only the inherited Bit and
 * Value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalsaNix.Services.DoorProperties
{
    public class UserDoorPropertyDetailed : UserDoorProperty
    {
        [JsonProperty(PropertyName = "priority")]
        public int Priority { get; set; }

        [JsonProperty(PropertyName = "canBeHidden")]
        public bool CanBeHidden { get; set; }

        [JsonProperty(PropertyName = "actionTypes")]
        public HashSet<DoorActionType> ActionTypes { get; set; }

        [JsonProperty(PropertyName = "descriptionText")]
        public string DescriptionText { get; set; }

        [JsonProperty(PropertyName = "buttonText")]
        public string ButtonText { get; set; }

        [JsonProperty(PropertyName = "imageToken")]
        public string ImageToken { get; set; }
    }
}
