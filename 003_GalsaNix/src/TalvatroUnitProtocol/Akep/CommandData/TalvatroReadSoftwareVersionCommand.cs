/*
 * TalvatroCommandDataParser.Parse builds this for SoftwareVersion replies, turning the first two
 * value bytes into a Version for display.
 */
using System;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;

namespace GalsaNix.TalvatroUnitProtocol.Akep.CommandData
{
    /// <summary>
    /// The unit's software version: one byte major, one byte minor (4.15 is 4, 15).
    /// </summary>
    public class TalvatroReadSoftwareVersionCommand : ITalvatroCommandData
    {
        public TalvatroReadSoftwareVersionCommand(byte[] data)
        {
            // Throws when fewer than two bytes arrive; any bytes after the second are ignored.
            SoftwareVersion = new Version(data[0], data[1]);
        }

        public TalvatroUnitCommandDataType CommandOptionType => TalvatroUnitCommandDataType.SoftwareVersion;

        public Version SoftwareVersion { get; }

        /// <summary>
        /// Minor is padded to two digits, so bytes 4, 5 show as 4.05.
        /// </summary>
        public string ToUserFriendlyString() => string.Format("{0}.{1:00}", SoftwareVersion.Major, SoftwareVersion.Minor);
    }
}
