/*
 * JSON request body with the customer id, login and password, written under the names in its
 * JsonProperty attributes.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.Login
{
    internal class PreloginRequest
    {
        [JsonProperty(PropertyName = "customerId")]
        public int CustommerId { get; set; }

        [JsonProperty(PropertyName = "login")]
        public string Login { get; set; }

        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }
    }
}
