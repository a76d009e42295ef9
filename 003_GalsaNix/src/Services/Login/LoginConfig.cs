using GalsaNix.Services.Models;
using Newtonsoft.Json;

namespace GalsaNix.Services.Login
{
    /// <summary>
    /// The user and the configs the server gives for the current customer.
    /// </summary>
    internal class LoginConfig
    {
        [JsonProperty(PropertyName = "user")]
        public User User { get; set; }

        [JsonProperty(PropertyName = "securityConfig")]
        public SecurityConfig SecurityConfig { get; set; }

        [JsonProperty(PropertyName = "mobileConfig")]
        public MobileConfig MobileConfig { get; set; }
    }
}
