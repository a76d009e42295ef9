/*
 * Error body returned by the server. ServerException maps ErrorToken to a ServerExceptionType,
 * uses ErrorMessage as its message and reads Parameters by index.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.Server
{
    internal class ServerError
    {
        [JsonProperty(PropertyName = "errorToken")]
        public string ErrorToken { get; set; }

        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "parameters")]
        public object[] Parameters { get; set; }
    }
}
