/*
 * The actions a technician can report as performed at an address. Each one is tied to a resource
 * entry through EnumDescription, so GetDisplayName shows that entry's text.
 */
using InstallApp.CoreNew.Helpers;
using InstallApp.CoreNew.Strings;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace InstallApp.CoreNew.Services.PerformedActions
{
    /// <summary>
    /// StringEnumConverter writes these members as their names in JSON, so renaming a member
    /// changes the value sent.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PerformedAction
    {
        [EnumDescription(nameof(QuestionsResources.PerformedAction_BatteryReplace), typeof(QuestionsResources))] BATTERY_REPLACED,
        [EnumDescription(nameof(QuestionsResources.PerformedAction_DoorAdjustment), typeof(QuestionsResources))] DOOR_ADJUSTMENT,
        [EnumDescription(nameof(QuestionsResources.PerformedAction_LockAdjustment), typeof(QuestionsResources))] LOCK_ADJUSTMENT,
        [EnumDescription(nameof(QuestionsResources.PerformedAction_Troubleshooting), typeof(QuestionsResources))] TROUBLESHOOTING,
        [EnumDescription(nameof(QuestionsResources.PerformedAction_ReplacedUnit), typeof(QuestionsResources))] UNIT_REPLACED,
        [EnumDescription(nameof(QuestionsResources.PerformedAction_AdjustedTX), typeof(QuestionsResources))] TX_ADJUSTED,
        [EnumDescription(nameof(QuestionsResources.PerformedAction_NoAction), typeof(QuestionsResources))] NO_ACTION,
        /// <summary>
        /// OTHER takes its text from the Shared resources rather than from QuestionsResources,
        /// unlike the other members.
        /// </summary>
        [EnumDescription(nameof(Shared.Other), typeof(Shared))] OTHER
    }
}
