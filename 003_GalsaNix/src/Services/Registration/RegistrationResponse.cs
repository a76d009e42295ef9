/*
 * Server reply to a registration: a pretoken string and whether a code was sent.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.Registration
{
    internal class RegistrationResponse
    {
        [JsonProperty(PropertyName = "pretoken")]
        public string Pretoken { get; set; }

        [JsonProperty(PropertyName = "codeSent")]
        public bool CodeSent { get; set; }
    }
}
