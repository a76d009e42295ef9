/*
 * Data returned by a unit command, tagged with its TalvatroUnitCommandDataType and printable as
 * user-friendly text.
 */
using System;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Commands
{
    public interface ITalvatroCommandData
    {
        TalvatroUnitCommandDataType CommandOptionType { get; }
        String ToUserFriendlyString();
    }
}
