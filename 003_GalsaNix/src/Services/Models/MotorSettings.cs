using System.Linq;
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
    /// <summary>
    /// Model corresponding to the "motorSettings" property of "lcms" nodes.
    /// </summary>
    public class MotorSettings
    {
        /// <summary>
        /// Used in the bolt drive on commands and in the latch drive on command.
        /// 
        /// The time, in ms, between receiving the command to unlock and the time when the motor is actually driven
        /// </summary>
        [JsonProperty(PropertyName = "boltStartDelay")]
        public int? BoltStartDelay { get; set; } // Min: 0, Max: 65535

        /// <summary>
        /// Used in the bolt drive on commands.
        /// 
        /// The maximum time, in ms, that the motor is driven. If this is enabled (not null), the motor will be allowed to run for at most this time. It is
        /// unlikely that the motor will ever actually run for this full amount of time
        /// </summary>
        [JsonProperty(PropertyName = "boltMaxRunTimeout")]
        public long? BoltMaxRunTimeout { get; set; } // Min: 0, Max: 4294967295

        /// <summary>
        /// Used in the bolt drive on commands and in the latch drive on command.
        /// 
        /// How long to continue to power the motor after the motor has hit its limit stop
        /// </summary>
        [JsonProperty(PropertyName = "boltMotorHoldTime")]
        public int? BoltMotorHoldTime { get; set; } // Min: 0, Max: 65535

        /// <summary>
        /// Used in the bolt drive on commands.
        /// 
        /// The maximum time the motor can run before the bolt detects and stops the motor. This is a safety feature so that if there is a malfunction
        /// somewhere the motor is not left running continuously
        /// </summary>
        [JsonProperty(PropertyName = "boltMotorRunTimout")]
        public int? BoltMotorRunTimout { get; set; } // Min: 0, Max: 65535

        /// <summary>
        /// Not used yet.
        /// 
        /// Time between ceasing to run the motor and allowing the spring-loaded clutch to re-engage
        /// </summary>
        [JsonProperty(PropertyName = "boltClutchReleaseTime")]
        public int? BoltClutchReleaseTime { get; set; } // Min: 0, Max: 65535

        /// <summary>
        /// Used in the bolt drive on commands
        /// 
        /// The ADC value on which the motor will stop driving
        /// </summary>
        [JsonProperty(PropertyName = "boltCurrentLimit")]
        public int? BoltCurrentLimit { get; set; }

        /// <summary>
        /// Used in the bolt drive on commands
        /// 
        /// How long the current must exceed the value of boltCurrentLimit before the main CPU turns off the motor. This should be high enough above the current
        /// expected when the bolt just hits the maximum boltCurrentLimit value, but not high enough to cause a malfunction
        /// </summary>
        [JsonProperty(PropertyName = "boltCurrentLimitTime")]
        public int? BoltCurrentLimitTime { get; set; } // Min: 0, Max: 65535


        /// <summary>
        /// Used in the latch drive on commands
        /// 
        /// The time, in ms, from the receiving of the command and to actually start driving the motor
        /// </summary>
        [JsonProperty(PropertyName = "latchStartDelay")]
        public int? LatchStartDelay { get; set; } // Min: 0, Max: 65535

        /// <summary>
        /// Used in the latch drive on commands
        /// 
        /// The maximum time the motor is driven (a value of null or zero means it will never be this long)
        /// </summary>
        [JsonProperty(PropertyName = "latchMaxRunTimeout")]
        public long? LatchMaxRunTimeout { get; set; } // Min: 0, Max: 4294967295

        /// <summary>
        /// Used in the latch on commands
        /// 
        /// How long to continue to power the motor after the motor has hit its limit stop
        /// </summary>
        [JsonProperty(PropertyName = "latchMotorHoldTime")]
        public int? LatchMotorHoldTime { get; set; } // Min: 0, Max: 65535

        /// <summary>
        /// Used in the latch drive on commands
        /// 
        /// The maximum time the latch motor can run before the lock detects and stops the motor. This is a safety feature so that if there is a malfunction
        /// somewhere the motor is not left running continuously
        /// </summary>
        [JsonProperty(PropertyName = "latchMotorRunTimout")]
        public int? LatchMotorRunTimout { get; set; } // Min: 0, Max: 65535

        /// <summary>
        /// Not used yet.
        /// 
        /// Time to drive the latch motor in the opposite to the drive on command direction before the spring-loaded clutch will re-engage
        /// </summary>
        [JsonProperty(PropertyName = "latchClutchReleaseTime")]
        public int? LatchClutchReleaseTime { get; set; } // Min: 0, Max: 65535

        /// <summary>
        /// Used in the latch drive on commands
        /// 
        /// The value of the ADC at which the firmware will stop driving the motor, even if the current has not exceeded the value of the
        /// latchCurrentLimitTime
        /// </summary>
        [JsonProperty(PropertyName = "latchCurrentLimit")]
        public int? LatchCurrentLimit { get; set; }

        /// <summary>
        /// Used in the latch drive on commands
        /// 
        /// The firmware, every PWM cycle, should detect the current and, if it exceeds the value of latchCurrentLimit for longer than the value in this
        /// field, then the motor will be driven off immediately
        /// </summary>
        [JsonProperty(PropertyName = "latchCurrentLimitTime")]
        public int? LatchCurrentLimitTime { get; set; } // Min: 0, Max: 65535


        /// <summary>
        /// Two settings are equal when all fourteen bolt and latch fields match. A field left null
        /// only matches another null, so null and 0 count as different; for example, a
        /// BoltStartDelay of null against one of 0 makes the whole result false.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A null argument or an object of another type leaves other as null. The comparisons
            // below then run against null and do not throw.
            var other = obj as MotorSettings;

            // Each == here compares two nullable values: two nulls are equal, and a value compared
            // with null is not. The chain of && stops at the first field that differs. A field
            // added to the class must also be added here, or changes to it will not be seen.
            return BoltStartDelay == other?.BoltStartDelay &&
                   BoltMaxRunTimeout == other?.BoltMaxRunTimeout &&
                   BoltMotorHoldTime == other?.BoltMotorHoldTime &&
                   BoltMotorRunTimout == other?.BoltMotorRunTimout &&
                   BoltClutchReleaseTime == other?.BoltClutchReleaseTime &&
                   BoltCurrentLimit == other?.BoltCurrentLimit &&
                   BoltCurrentLimitTime == other?.BoltCurrentLimitTime &&

                   LatchStartDelay == other?.LatchStartDelay &&
                   LatchMaxRunTimeout == other?.LatchMaxRunTimeout &&
                   LatchMotorHoldTime == other?.LatchMotorHoldTime &&
                   LatchMotorRunTimout == other?.LatchMotorRunTimout &&
                   LatchClutchReleaseTime == other?.LatchClutchReleaseTime &&
                   LatchCurrentLimit == other?.LatchCurrentLimit &&
                   LatchCurrentLimitTime == other?.LatchCurrentLimitTime;
        }

        /// <summary>
        /// Returns a new instance holding the same values. Every property is an int? or long?,
        /// which are value types, so changing the copy never changes the original.
        /// </summary>
        public MotorSettings Clone()
        {
            // The list below must name every property, matching the Equals method. A property left
            // out stays null in the copy, so the copy would no longer equal its source.
            return new MotorSettings
            {
                BoltStartDelay = BoltStartDelay,
                BoltMaxRunTimeout = BoltMaxRunTimeout,
                BoltMotorHoldTime = BoltMotorHoldTime,
                BoltMotorRunTimout = BoltMotorRunTimout,
                BoltClutchReleaseTime = BoltClutchReleaseTime,
                BoltCurrentLimit = BoltCurrentLimit,
                BoltCurrentLimitTime = BoltCurrentLimitTime,

                LatchStartDelay = LatchStartDelay,
                LatchMaxRunTimeout = LatchMaxRunTimeout,
                LatchMotorHoldTime = LatchMotorHoldTime,
                LatchMotorRunTimout = LatchMotorRunTimout,
                LatchClutchReleaseTime = LatchClutchReleaseTime,
                LatchCurrentLimit = LatchCurrentLimit,
                LatchCurrentLimitTime = LatchCurrentLimitTime
            };
        }
    }
}
