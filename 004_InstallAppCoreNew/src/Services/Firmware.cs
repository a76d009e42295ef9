/*
 * Holds a firmware image with its version and hash, serialized by Newtonsoft.Json under lowercase
 * keys.
 */
using System;
using Newtonsoft.Json;

namespace InstallApp.CoreNew.Services
{
    class Firmware
    {
        [JsonProperty(PropertyName = "version")]
        public int Version { get; set; }

        [JsonProperty(PropertyName = "image")]
        public byte[] Image { get; set; }

        [JsonProperty(PropertyName = "hash")]
        public byte[] Hash { get; set; }
    }
}
