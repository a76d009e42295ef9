/*
 * Dashboard button that reads a unit's hardware type and offers to switch it between WiFiOnline
 * and WiFiOnlineWithMotor. Inside a busy load it sends command type 25 and takes the hardware-type
 * entry from the reply. After the user confirms the swap, it sends type 85 with the new type's
 * name and reports whether the reply again holds hardware-type data. Any failure is written to the
 * server fail log with the unit's Bluetooth address and rethrown.
 */
using GalsaNix.TalvatroUnitProtocol.Akep.CommandData;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.ServerLogs;
using System;
using System.Linq;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    public class ChangeHWTypeDashboardCommand : UnitOperationDashboardCommand
    {
       
        public ChangeHWTypeDashboardCommand(ILogService logService, IDialogManager dialogManager, ITalvatroCommandExecutor talvatroCommandExecutor)
            : base(logService, dialogManager, talvatroCommandExecutor)
        {
        }

        public override string Image => "dashboard_changehwtype";

        public override string Label => ChangeHWType.GetHWType;

        /// <summary>
        /// Adds to the base rule: Akep protocol, software version at least 4.15, and a key type of
        /// WiFiOnline or WiFiOnlineWithMotor. Version compares component by component, so 4.14 is
        /// rejected while 4.15 and 4.15.0 pass.
        /// </summary>
        protected override bool IsEnabledInternal => base.IsEnabledInternal && UnitKey.Protocol == ProtocolType.Akep
                                                     && UnitKey.SoftwareVersion >= new Version("4.15")
                                                     && (UnitKey.UnitType == UnitType.WiFiOnline ||
                                                         UnitKey.UnitType == UnitType.WiFiOnlineWithMotor);

        protected override async void DoCommand()
        {
            await LoadAsync(async cancellationToken =>
            {
                try
                {
                    // First request: command type 25 with no value. The reply is a collection of
                    // data entries, searched below.
                    var commandData = await TalvatroCommandExecutor.ExecuteCommandsAsync(cancellationToken, UnitKey, null,
                        new TalvatroServerCommand()
                        {
                            Type = 25
                        });

                    // Only the first entry tagged as hardware type is used. If that entry is
                    // missing or is not the read-hardware-type class, the cast yields null and the
                    // error message is shown.
                    var readHardwareTypeCommandData =
                        commandData.FirstOrDefault(
                            commandData1 =>
                                commandData1.CommandOptionType == TalvatroUnitCommandDataType.HardwareType) as
                            TalvatroReadHardwareTypeCommand;
                    if (readHardwareTypeCommandData != null)
                    {
                        if (readHardwareTypeCommandData.HardwareType == UnitType.WiFiOnline ||
                            readHardwareTypeCommandData.HardwareType == UnitType.WiFiOnlineWithMotor)
                        { 
                            // Swaps the two types: WiFiOnline becomes WiFiOnlineWithMotor, and the
                            // reverse.
                            UnitType newHardwareType = readHardwareTypeCommandData.HardwareType == UnitType.WiFiOnline
                                ? UnitType.WiFiOnlineWithMotor
                                : UnitType.WiFiOnline;

                            // If the user declines, the operation ends without sending anything
                            // more.
                            if (await
                                DialogManager.ShowYesNoQuestionAsync(ChangeHWType.HWTypeDialogTitle,
                                    String.Format(ChangeHWType.ReplaceHWTypeDialogContent,
                                        readHardwareTypeCommandData.HardwareType, newHardwareType)))
                            {
                                // Second request: type 85, carrying the new type's enum name as
                                // its value.
                                commandData = await TalvatroCommandExecutor.ExecuteCommandsAsync(cancellationToken, UnitKey,
                                    null, new TalvatroServerCommand()
                                    {
                                        Type = 85,
                                        Value = newHardwareType.ToString()
                                    });

                                // Success is judged only by whether the reply contains any
                                // hardware-type entry. Its value is not compared with the
                                // requested type.
                                ShowMessage(
                                    commandData.Any(
                                        commandData1 =>
                                            commandData1.CommandOptionType == TalvatroUnitCommandDataType.HardwareType)
                                        ? String.Format(ChangeHWType.HWTypeDialogContent, newHardwareType.ToString())
                                        : Errors.UnsuccessfullOperation_Content);
                            }
                        }
                        else
                        {
                            // Any other hardware type is not offered a switch, so its current type
                            // is just displayed.
                            ShowMessage(
                                string.Format(ChangeHWType.HWTypeDialogContent, readHardwareTypeCommandData.HardwareType));
                        }
                    }
                    else
                    {
                        ShowMessage(Errors.UnsuccessfullOperation_Content);
                    }
                }
                catch (Exception ex)
                {
                    // The failure is recorded with the unit's Bluetooth address and then rethrown,
                    // so the caller still sees it.
                    Get<ITalvatroServerLogService>().AddFailLog(15, UnitKey.StringBluetoothAddress, ex.Message);
                    throw ex;
                }
            });

        }
    }
}
