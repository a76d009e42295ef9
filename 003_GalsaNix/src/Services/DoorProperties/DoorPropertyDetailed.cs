/*
 * Extends DoorProperty with the server's description, button text, image token and display name.
 * ImageToken is the name under which the service downloads and saves the instruction image.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.DoorProperties
{
    public class DoorPropertyDetailed : DoorProperty
    {
        private string _displayName;

        [JsonProperty(PropertyName = "descriptionText")]
        public string DescriptionText { get; set; }

        [JsonProperty(PropertyName = "buttonText")]
        public string ButtonText { get; set; }

        [JsonProperty(PropertyName = "imageToken")]
        public string ImageToken { get; set; }

        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName
        {
            // A null or empty display name falls back to Name, so Name "Main" with displayName ""
            // returns "Main". Serialising therefore writes Name under displayName.
            get { return string.IsNullOrEmpty(_displayName) ? Name : _displayName; }
            set { _displayName = value; }
        }
    }
}
