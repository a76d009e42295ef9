using GalsaNix.Services.Models;
using Newtonsoft.Json;

namespace GalsaNix.Services.Login
{
    /// <summary>
    /// Body of /login and /relogin: either user name and password, or pretoken and code, plus the
    /// app and phone details.
    /// </summary>
    internal class LoginRequest
    {
        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }

        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        [JsonProperty(PropertyName = "customer")]
        public Customer Customer { get; set; }

        [JsonProperty(PropertyName = "appVersion")]
        public string AppVersion { get; set; }

        [JsonProperty(PropertyName = "appType")]
        public string AppType { get; set; }

        [JsonProperty(PropertyName = "appName")]
        public string AppName { get; set; }

        [JsonProperty(PropertyName = "bluetoothAddress")]
        public string BluetoothAddress { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "pretoken")]
        public string Pretoken { get; set; }
    }
}
