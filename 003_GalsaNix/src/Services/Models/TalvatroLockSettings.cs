/*
 * Groups the five sections of a lock's settings, each read from its own JSON key. Comparison and
 * copying defer to each section's own Equals and Clone.
 */
using Newtonsoft.Json;

namespace GalsaNix.Services.Models
{
    public class TalvatroLockSettings
    {
        [JsonProperty(PropertyName = "motorSettings")]
        public MotorSettings MotorSettings { get; set; }

        [JsonProperty(PropertyName = "lockSettings")]
        public LockSettings LockSettings { get; set; }

        [JsonProperty(PropertyName = "buttonSettings")]
        public ButtonSettings ButtonSettings { get; set; }

        [JsonProperty(PropertyName = "buzzerSettings")]
        public BuzzerSettings BuzzerSettings { get; set; }

        [JsonProperty(PropertyName = "motorTorqueSettings")]
        public MotorTorqueSettings MotorTorqueSettings { get; set; }

        /// <summary>
        /// True only when all five sections on this instance are non-null and each equals its
        /// counterpart. When obj is not a TalvatroLockSettings, each section is compared with null.
        /// </summary>
        public override bool Equals(object obj)
        {
            var settings = obj as TalvatroLockSettings;
            return MotorSettings?.Equals(settings?.MotorSettings) == true &&
                   LockSettings?.Equals(settings?.LockSettings) == true &&
                   ButtonSettings?.Equals(settings?.ButtonSettings) == true &&
                   BuzzerSettings?.Equals(settings?.BuzzerSettings) == true &&
                   MotorTorqueSettings?.Equals(settings?.MotorTorqueSettings) == true;
        }

        public TalvatroLockSettings Clone()
        {
            // Copies section by section through each section's Clone; a null section stays null in
            // the copy.
            return new TalvatroLockSettings()
            {
                MotorSettings = this.MotorSettings?.Clone(),
                LockSettings = this.LockSettings?.Clone(),
                ButtonSettings = this.ButtonSettings?.Clone(),
                BuzzerSettings = this.BuzzerSettings?.Clone(),
                MotorTorqueSettings = this.MotorTorqueSettings?.Clone()
            };
        }
    }
}
