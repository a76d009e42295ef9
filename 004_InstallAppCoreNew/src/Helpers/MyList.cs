/*
 * Sorts unit types into five groups and offers lookups both ways. The static constructor first
 * fills UnitGroups, from group to its unit types, then inverts it into UnitTypes, from unit type
 * to group. Both dictionaries are built once, on first use of the class.
 */
using System.Collections.Generic;
using GalsaNix.Services.Models;

namespace InstallApp.CoreNew.Helpers
{
    /// <summary>
    /// The numbers are set explicitly, from 0 to 4, so reordering the members does not change them.
    /// </summary>
    public enum UnitGroupType
    {
        Motorlock = 0,
        KeyBox = 1,
        StairCase = 2,
        Strike = 3,
        RF = 4,
    }

    public static class UnitTypesGrouping
    {
        static UnitTypesGrouping()
        {
            UnitGroups = new Dictionary<UnitGroupType, List<UnitType>>
            {
                { UnitGroupType.Motorlock, new List<UnitType>{ UnitType.VELVONIX_TALVATRO_LOCK_I,UnitType.AUTOLATCH_TYPE_II,UnitType.AUTOLATCH_TYPE_SMALL,UnitType.AUTOLATCH_TYPE_III } },
                { UnitGroupType.KeyBox, new List<UnitType>{ UnitType.KEYBOX_CARD,UnitType.KEYBOX,UnitType.VIKING_KEYBOX, UnitType.KEY_HOLDER, UnitType.KEYMATIC } },
                { UnitGroupType.StairCase, new List<UnitType>{ UnitType.BOBI_TIMER,UnitType.GROUND_FLOOR_BELL,UnitType.TALVATRO_STAIRCASE_LIGHT_SWITCH,UnitType.TALVATRO_STAIRCASE_LIGHT_SWITCH_NEW_DISPLAY } },
                { UnitGroupType.Strike, new List<UnitType>{ UnitType.TALVATRO_ELECTRONIC_STRIKE,UnitType.VIKING_DOOR_STRIKE } }
            };
            // The unit types the server and the units report join the same groups.
            UnitGroups[UnitGroupType.Motorlock].AddRange(new[]{ UnitType.LOCK,UnitType.LOCKABLE_MOTORLOCK,UnitType.MOTORLOCK_BLE,UnitType.MOTORLOCK_V2_BLE,UnitType.WiFiOnline,UnitType.WiFiOnlineWithMotor });
            UnitGroups[UnitGroupType.KeyBox].AddRange(new[]{ UnitType.KEYBOX_STAIRCASE,UnitType.KEYBOX_PRIVATE,UnitType.KEYBOX_STAIRCASE_MAX_POWER,UnitType.KEYBOX_PRIVATE_BLE,UnitType.KEYBOX_MOTORIZED_V2 });
            UnitGroups[UnitGroupType.StairCase].AddRange(new[]{ UnitType.PUBLIC,UnitType.PRIVATE,UnitType.PUBLIC_MAX_POWER });
            UnitGroups[UnitGroupType.Strike].AddRange(new[]{ UnitType.STRIKE,UnitType.STRIKE_BLE });
            // RF is added after the initializer with its single unit type, so it gets its own key
            // in UnitGroups.
            UnitGroups.Add(UnitGroupType.RF, new List<UnitType>{ UnitType.RFBiometricReader });

            // The reverse map is built only here. Changing UnitGroups later does not update it.
            UnitTypes = new Dictionary<UnitType, UnitGroupType>();
            foreach (var group in UnitGroups)
            {
                foreach (var unit in group.Value)
                {
                    // Dictionary.Add throws on a duplicate key. If a unit type were listed in two
                    // groups, the static constructor would fail and the class could not be used.
                    UnitTypes.Add(unit, group.Key);
                }
            }
        }

        public static Dictionary<UnitGroupType, List<UnitType>> UnitGroups { get; }
        public static Dictionary<UnitType, UnitGroupType> UnitTypes { get; }
    }
}
