/*
 * JSON body pairing a User object with the password to register it under.
 */
using Newtonsoft.Json;
using GalsaNix.Services.Models;

namespace GalsaNix.Services.Registration
{
    internal class CustomerRegistrationRequest
    {
        [JsonProperty(PropertyName = "user")]
        public User User { get; set; }
        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }
    }
}
