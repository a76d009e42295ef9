/*
 * JSON body describing a registration: the mobile number plus details of the app and device
 * sending it, each mapped to a camelCase JSON property name.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.Registration
{
    internal class RegistrationRequest
    {
        [JsonProperty(PropertyName = "mobile")]
        public string Mobile { get; set; }

        [JsonProperty(PropertyName = "appType")]
        public string AppType { get; set; }

        [JsonProperty(PropertyName = "appName")]
        public string AppName { get; set; }

        [JsonProperty(PropertyName = "appVersion")]
        public string AppVersion { get; set; }

        [JsonProperty(PropertyName = "bluetoothAddress")]
        public string BluetoothAddress { get; set; }
    }
}
