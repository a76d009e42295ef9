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
                { UnitGroupType.Motorlock, new List<UnitType>{ UnitType.VELVONIX_TALVATRO_LOCK_I,UnitType.AUTOLATCH_TYPE_II,UnitType.AUTOLATCH_TYPE_SMALL,UnitType.AUTOLATCH_TYPE_III } },
                { UnitGroupType.KeyBox, new List<UnitType>{ UnitType.KEYBOX_CARD,UnitType.KEYBOX,UnitType.VIKING_KEYBOX, UnitType.KEY_HOLDER, UnitType.KEYMATIC } },
                { UnitGroupType.StairCase, new List<UnitType>{ UnitType.BOBI_TIMER,UnitType.GROUND_FLOOR_BELL,UnitType.TALVATRO_STAIRCASE_LIGHT_SWITCH,UnitType.TALVATRO_STAIRCASE_LIGHT_SWITCH_NEW_DISPLAY } },
                { UnitGroupType.Strike, new List<UnitType>{ UnitType.TALVATRO_ELECTRONIC_STRIKE,UnitType.VIKING_DOOR_STRIKE } }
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
