using Newtonsoft.Json;

namespace GalsaNix.Services.UserProfile
{
    /// <summary>
    /// A pretoken that the next step (code confirmation or password change) sends back.
    /// </summary>
    public class PreloginResponse
    {
        [JsonProperty(PropertyName = "pretoken")]
        public string Pretoken { get; set; }
    }
}
