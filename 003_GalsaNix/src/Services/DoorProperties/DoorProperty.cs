/*
 * Holds the server's JSON for one door property. ShouldBeEnabled and DontShowAgain carry no
 * JsonProperty name and are set in the app; the login handler sets DontShowAgain from the user's
 * stored Value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalsaNix.Services.DoorProperties
{
    public class DoorProperty
    {
        [JsonProperty(PropertyName = "bit")]
        public int Bit { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "canBeHidden")]
        public bool CanBeHidden { get; set; }

        [JsonProperty(PropertyName = "priority")]
        public int Priority { get; set; }

        [JsonProperty(PropertyName = "actionTypes")]
        public HashSet<DoorActionType> ActionTypes { get; set; }

        public bool ShouldBeEnabled { get; set; }

        public bool DontShowAgain { get; set; }
    }
}
