/*
 * JSON body holding the current and the new password under camelCase names.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.Registration
{
    internal class ChangePasswordRequest
    {
        [JsonProperty(PropertyName = "oldPassword")]
        public string OldPassword { get; set; }

        [JsonProperty(PropertyName = "newPassword")]
        public string NewPassword { get; set; }
    }
}
