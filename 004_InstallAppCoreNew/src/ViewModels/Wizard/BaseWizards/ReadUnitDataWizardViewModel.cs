/*
 * Reads the connected unit's software version and hardware type and checks them against the stored
 * unit record before a concrete wizard step may move on. Navigation delivers a tuple of job
 * address, unit, QR code and manufacturer data, and showing the screen starts PerformAction at
 * once. If no unit came with the navigation, it is looked up by QR code first. A key is then
 * fetched and two read commands are sent to the unit. A mismatch is signalled by
 * VersionMismatchException, which makes PerformAction run SyncUnitWithServer once the first load
 * has finished; a match or a successful sync calls the subclass's Next.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Akep.CommandData;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.OnlineOpening;
using GalsaNix.Services.Server;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public abstract class ReadUnitDataWizardViewModel : OneButtonWizardViewModel
    {
        private readonly ITalvatroCommandExecutor _talvatroCommandExecutor;
        private readonly IOnlineOpeningService _onlineOpeningService;
        private readonly IUnitsManager _unitsManager;

        /// <summary>
        /// Serves as a signal within this class: CommunicateWitUnitAsync throws it when the values
        /// read differ from the stored Unit, and PerformAction catches it to schedule a server sync
        /// instead of reporting a failure.
        /// </summary>
        internal class VersionMismatchException : Exception
        {

        }

        protected ReadUnitDataWizardViewModel(ILogService logService, IDialogManager dialogManager, ITalvatroCommandExecutor talvatroCommandExecutor, IUnitsManager unitsManager, IOnlineOpeningService onlineOpeningService) : base(logService, dialogManager)
        {
            _talvatroCommandExecutor = talvatroCommandExecutor;
            _unitsManager = unitsManager;
            _onlineOpeningService = onlineOpeningService;
            // The action button doubles as the retry button, so its caption is the retry text. It
            // is only enabled again after a generic read failure or a generic sync failure.
            ActionName = Strings.Wizard.Retry;
        }

        protected override Type ParameterType => typeof(Tuple<InstallJobAddress, Unit, string, byte[]>);

        public override string ScreenTitle => Strings.Wizard.CheckingUnit;

        public override bool ShouldStayAfterNavigatedFrom => false;

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);

            // A null parameter assigns nothing here. Otherwise the cast relies on the tuple shape
            // declared by ParameterType.
            if (parameter == null)
            {
                return;
            }

            var tuple = (Tuple<InstallJobAddress, Unit, string, byte[]>)parameter;

            JobAddress = tuple.Item1;
            Unit = tuple.Item2;
            QrCode = tuple.Item3;
            ManufacturerData = tuple.Item4;
        }

        public override void OnShownAsync()
        {
            base.OnShownAsync();

            // The read starts as soon as the screen is displayed, without waiting for the user to
            // press the button.
            PerformAction();
        }

        protected override async void PerformAction()
        {
            CanPerformAction = false;
            ActionLabel = Strings.Wizard.ReadingDataFromUnit;

            // This flag is set inside the LoadAsync lambda and read only after LoadAsync has
            // returned. That way the sync runs in its own LoadAsync call instead of nested inside
            // this one.
            var sheduleSync = false;

            await LoadAsync(async cancellationToken =>
           {
               // A unit passed in by navigation skips the QR lookup. The lookup runs only when the
               // unit is missing and the QR code is non-empty.
               if (Unit == null && !string.IsNullOrEmpty(QrCode))
               {
                   try
                   {
                       Unit = await _unitsManager.CheckUnitByQrCodeAsync(cancellationToken, QrCode, JobAddress.Id);

                       // A null result is turned into an exception so that it takes the same exit
                       // as a failed lookup.
                       if (Unit == null)
                           throw new Exception();
                   }
                   catch (Exception e)
                   {
                       // Only server errors that carry a message are shown. In every case the
                       // label explains the QR problem and the action stays disabled, so no retry
                       // is offered from this branch.
                       if (e is ServerException serverException && !string.IsNullOrEmpty(e.Message))
                       {
                           DialogManager.ShowOkMessage(e.Message);
                       }

                       ActionLabel = Strings.Wizard.CannotContinueBecauseOfQr;
                       return;
                   }
               }

               try
               {
                   // The key must be obtained before any command can be sent to the unit.
                   Key = await _unitsManager.GetKeyForUnitAsync(cancellationToken, Unit.BluetoothAddress, JobAddress.Id);

                   await CommunicateWitUnitAsync(cancellationToken);
               }
               catch (VersionMismatchException e)
               {
                   // A mismatch is not treated as a failure: the sync is deferred until LoadAsync
                   // has completed.
                   sheduleSync = true;
               }
               catch (ServerException e)
               {
                   // For server errors the message is shown, but CanPerformAction stays false.
                   if (!string.IsNullOrEmpty(e.Message))
                   {
                       DialogManager.ShowOkMessage(e.Message);
                   }
               }
               catch (Exception e)
               {
                   // Any other failure re-enables the button, which runs PerformAction again as a
                   // retry.
                   CanPerformAction = true;
                   ActionLabel = Strings.Wizard.ReadingDataFromUnitFailed;
               }
           });

            if (sheduleSync)
            {
                SyncUnitWithServer();
            }
        }

        /// <summary>
        /// Sends both read commands in one batch using the fetched key. Each answer is picked from
        /// the results by its data type, so the order of the results does not matter.
        /// </summary>
        private async Task CommunicateWitUnitAsync(CancellationToken cancellationToken)
        {

            var unitCommands = new[]
            {
                    new TalvatroServerCommand { Type = (int)TalvatroServerCommandType.GetSoftwareVersion },
                    new TalvatroServerCommand { Type = (int)TalvatroServerCommandType.GetHardwareType },
                };

            var results = (await _talvatroCommandExecutor
                .ExecuteCommandsAsync(cancellationToken, Key, null, unitCommands));

            ITalvatroCommandData unitSoftwareVersionData = results.FirstOrDefault(result => result.CommandOptionType == TalvatroUnitCommandDataType.SoftwareVersion);
            ITalvatroCommandData unitHardWareTypeData = results.FirstOrDefault(result => result.CommandOptionType == TalvatroUnitCommandDataType.HardwareType);

            // Both answers must be present. If either is missing, the generic exception below
            // makes PerformAction offer a retry.
            if (unitSoftwareVersionData != null && unitHardWareTypeData != null)
            {
                var version = (unitSoftwareVersionData as TalvatroReadSoftwareVersionCommand)?.SoftwareVersion;

                var unitType = (unitHardWareTypeData as TalvatroReadHardwareTypeCommand)?.HardwareType;

                // Either differing value counts as a mismatch. For example, a matching version
                // with a different unit type still leads to a sync rather than to Next.
                if (Unit.SoftwareVersion != version || Unit.UnitType != unitType)
                    throw new VersionMismatchException();

                Next();
                return;
            }

            throw new Exception("unitSoftwareVersionData || unitHardWareTypeData == null");
        }

        /// <summary>
        /// Implemented by the concrete step to navigate onward. It is called after a matching read
        /// or after a successful sync.
        /// </summary>
        protected abstract void Next();

        /// <summary>
        /// Configures the unit online, then re-reads the server's view of the unit and copies its
        /// software version and unit type onto Unit, so that later steps see the updated values.
        /// </summary>
        private async void SyncUnitWithServer()
        {
            CanPerformAction = false;
            ActionLabel = Strings.Wizard.SynchronizingUnitData;

            await LoadAsync(async cancellationToken =>
            {
                try
                {
                    await _onlineOpeningService.ConfigureUnitOnlineAsync(Unit.BluetoothAddress, JobAddress.Job.Id, JobAddress.Id, cancellationToken);

                    var info = await _unitsManager.CheckUnitToBeMountedAsync(cancellationToken, Unit.BluetoothAddress, JobAddress.Id);

                    Unit.SoftwareVersion = info.SoftwareVersion;
                    Unit.UnitType = info.UnitType;

                    Next();
                }
                catch (ServerException e)
                {
                    if (!string.IsNullOrEmpty(e.Message))
                    {
                        DialogManager.ShowOkMessage(e.Message);
                    }
                }
                catch (Exception e)
                {
                    // A generic failure enables retry and records a failure log for the unit's
                    // Bluetooth address. A server error only shows its message.
                    CanPerformAction = true;
                    ActionLabel = Strings.Wizard.SynchronizingUnitDataFailed;
                    this.Get<GalsaNix.Services.ServerLogs.ITalvatroServerLogService>().AddFailLog((long)LogType.SynchronizingUnitDataFailed, Unit.BluetoothAddress, e.Message);
                }
            });
        }
    }
}
