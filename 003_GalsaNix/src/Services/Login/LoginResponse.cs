using Newtonsoft.Json;

namespace GalsaNix.Services.Login
{
    /// <summary>
    /// Reply to a login: the session token and the latest app version with its download address
    /// besides the user and configs.
    /// </summary>
    internal class LoginResponse : LoginConfig
    {
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        [JsonProperty(PropertyName = "latestVersion")]
        public string LastVersion { get; set; }

        [JsonProperty(PropertyName = "updateUrl")]
        public string UpdateURL { get; set; }
    }
}
