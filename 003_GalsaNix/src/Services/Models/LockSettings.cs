using GalsaNix.Utils;
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
    /// <summary>
    /// Model corresponding to the "lockSettings" property of "lcms" nodes.
    /// </summary>
    public class LockSettings
    {
        /// <summary>
        /// The type of lock
        /// </summary>
        [JsonProperty(PropertyName = "lockType")]
        [JsonConverter(typeof(ExtendableEnumConverter))]
        public LockType? LockType { get; set; }

        /// <summary>
        /// The natural direction of the lock
        /// </summary>
        [JsonProperty(PropertyName = "lockDirection")]
        [JsonConverter(typeof(ExtendableEnumConverter))]
        public LockDirection? LockDirection { get; set; }

        /// <summary>
        /// Two settings are equal when both the lock type and the direction match. A null field
        /// matches only another null field.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as LockSettings;

            // Each nullable enum compares by value, and null matches only null.
            return LockType == other?.LockType &&
                   LockDirection == other?.LockDirection;
        }

        /// <summary>
        /// The copy is independent of this instance because both properties are nullable enums,
        /// which are value types.
        /// </summary>
        public LockSettings Clone()
        {
            return new LockSettings
            {
                LockType = LockType,
                LockDirection = LockDirection
            };
        }
    }
}
