/*
 * Body posted to register a unit for a customer; Code carries the token that the online open
 * exchange ended with, as OpenUnitOnlineAndRegisterAsync sets it.
 */
using GalsaNix.Services.Models;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace GalsaNix.Services.OnlineOpening
{
    class UnitRegistrationRequest
    {
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "customer")]
        public Customer Customer { get; set; }

        [JsonProperty(PropertyName = "bluetoothAddress")]
        public string BluetoothAddress { get; set; }
    }
}
