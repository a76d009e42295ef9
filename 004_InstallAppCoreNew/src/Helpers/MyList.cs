using System.Collections.Generic;
using GalsaNix.Services.Models;

namespace InstallApp.CoreNew.Helpers
{
    public enum UnitGroupType
    {
        Motorlock = 0,
        KeyBox = 1,
        StairCase = 2,
        Strike = 3,
        RF = 4,
    }

    /// <summary>
    /// Maps each unit type to its group and back, built once in the static constructor.
    /// </summary>
    public static class UnitTypesGrouping
    {
        static UnitTypesGrouping()
        {
            UnitGroups = new Dictionary<UnitGroupType, List<UnitType>>
            {
                { UnitGroupType.Motorlock, new List<UnitType>{ UnitType.LOCK,UnitType.LOCKABLE_MOTORLOCK,UnitType.MOTORLOCK_BLE,UnitType.MOTORLOCK_V2_BLE,UnitType.WiFiOnline,UnitType.WiFiOnlineWithMotor } },
                { UnitGroupType.KeyBox, new List<UnitType>{ UnitType.KEYBOX_STAIRCASE,UnitType.KEYBOX_PRIVATE,UnitType.KEYBOX_STAIRCASE_MAX_POWER,UnitType.KEYBOX_PRIVATE_BLE,UnitType.KEYBOX_MOTORIZED_V2 } },
                { UnitGroupType.StairCase, new List<UnitType>{ UnitType.PUBLIC,UnitType.PRIVATE,UnitType.PUBLIC_MAX_POWER } },
                { UnitGroupType.Strike, new List<UnitType>{ UnitType.STRIKE,UnitType.STRIKE_BLE } },
                { UnitGroupType.RF, new List<UnitType>{ UnitType.RFBiometricReader } }
            };

            UnitTypes = new Dictionary<UnitType, UnitGroupType>();
            foreach (var group in UnitGroups)
            {
                foreach (var unit in group.Value)
                {
                    // Dictionary.Add throws on a duplicate key. Listing one unit type in two
                    // groups fails type initialisation, and every later access then throws
                    // TypeInitializationException.
                    UnitTypes.Add(unit, group.Key);
                }
            }
        }

        public static Dictionary<UnitGroupType, List<UnitType>> UnitGroups { get; }
        public static Dictionary<UnitType, UnitGroupType> UnitTypes { get; }
    }
}
