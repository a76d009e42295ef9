using System.Collections.Generic;
using System.Linq;
using GalsaNix.TalvatroUnitProtocol.Akep.CommandData;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;

namespace GalsaNix.Managers
{
    public static class BatteryHelper
    {
        /// <summary>
        /// The battery voltage in the unit's numbers (millivolts) from its voltage readings: the
        /// last that holds a number, 0 when none does.
        /// </summary>
        public static int GetBatteryValue(List<ITalvatroCommandData> voltageResults)
        {
            return voltageResults.OfType<TalvatroReadValueCommand>().LastOrDefault(result => result.Value.HasValue)?.Value ?? 0;
        }
    }
}
