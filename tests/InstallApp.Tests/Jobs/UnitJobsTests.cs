/*
 * End-to-end tests that drive the app as a person would, each inside Phone.Run on a fresh
 * AppFixture built from data.json. A test logs in, opens a job address or a test screen, taps
 * dashboard commands and wizard steps, and uses Until to poll until unit state and view-model
 * state settle. It then checks the result on the unit objects and through the app's own services
 * resolved from the kernel. Said records the dialog texts and serves as the log of what the person
 * was told.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.CommentsAndQuestions;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.ViewModels.Dashboard;
using InstallApp.CoreNew.ViewModels.AdjustTx;
using InstallApp.CoreNew.ViewModels.DahboardCommands;
using InstallApp.CoreNew.ViewModels.JobAddresses;
using InstallApp.CoreNew.ViewModels.TestLock;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using InstallApp.CoreNew.ViewModels.Wizard.MaintainWizard;
using InstallApp.CoreNew.ViewModels.Wizard.MountWizard;
using InstallApp.CoreNew.ViewModels.Wizard.UnmountWizard;
using Ninject;
using Xunit;

namespace InstallApp.Tests.Jobs
{
    /// <summary>
    /// The unit jobs from the app's start, as a person reaches them, on the server replacement and the stand-in units.
    /// </summary>
    [Collection("BluetoothAir")]
    public class UnitJobsTests
    {
        /// <summary>
        /// Shorthand for service calls in the assertions, which need no cancellation.
        /// </summary>
        static readonly CancellationToken None = CancellationToken.None;

        [Fact]
        public void OpenAndLockTheUnitOfAnAddress_AccessLogsGoUpAtLogout() => Phone.Run(async phone =>
        {
            // Job 300, job address 400; OpenAddress returns once the address has found its unit,
            // and the test then watches unit 100.
            var address = await phone.OpenAddress(300, 400);
            var unit = phone.Unit(100);
            var open = phone.Tap<OpenDashboardCommand>(address);
            // Waiting for the command to stop being busy as well means the lock tap does not start
            // while the open is still running.
            await phone.Until(() => unit.IsOpen && !open.IsBusy, "open");
            var locking = phone.Tap<LockDashboardCommand>(address);
            await phone.Until(() => unit.IsLocked && !locking.IsBusy, "locked");

            // Logout is tapped on the main dashboard kept lower in the view stack, because the
            // address screen is on top.
            phone.Tap<LogoutDashboardCommand>(phone.App.Views.Get<DashboardViewModel>());
            await phone.LogIn();
            // A known log timestamp for the unit after logging in again shows that its access logs
            // reached the server.
            Assert.NotNull(await phone.App.Kernel.Get<ITalvatroServerLogService>().FindLastKnownUnitLogTimestamp("D0A1B2C3D4E5", None));
        });

        [Fact]
        public void UnitOutOfRangeOffersNoOpen_UnitWithAnotherPincodeRefusesIt() => Phone.Run(async phone =>
        {
            var peer = phone.App.Units.Single(p => p.Unit.Id == 100);
            // With the peer removed, discovery fails, and the address offers no open command.
            BluetoothAir.Unregister(peer);
            var address = await phone.OpenAddress(300, 400, unitInRange: false);
            Assert.DoesNotContain(address.DashboardCommands, c => c is OpenDashboardCommand);

            BluetoothAir.Register(peer);
            // The unit now expects a pincode the app does not send, so the open has to be refused.
            peer.Unit.Pincode = "0000";
            // The rescan finds the registered peer again, and the open command appears.
            address.RescanCommand.Execute(null);
            await phone.Until(() => address.UnitWasDiscovered, "rescan");
            var open = phone.Tap<OpenDashboardCommand>(address);
            // The refusal arrives as an OK message, and the unit stays closed.
            await phone.Until(() => phone.Saw("ShowOkMessage") && !open.IsBusy, "refusal");
            Assert.False(peer.Unit.IsOpen);
        });

        [Fact]
        public void ReadUnitStatusShowsWhatTheUnitHolds() => Phone.Run(async phone =>
        {
            var address = await phone.OpenAddress(300, 400);
            phone.Tap<ReadStatusDashboardCommand>(address);
            var status = await phone.Shown<ReadUnitStatusViewModel>();
            // Every parameter has to hold a value before the order and text of the values are
            // compared.
            await phone.Until(() => status.ParameterCommands.All(p => p.ParameterValue != null) && !status.IsBusy, "status");
            Assert.Equal(new[] { "3100", "4.70", "5.3", "MOTORLOCK_V2_BLE" }, status.ParameterCommands.Select(p => p.ParameterValue));
        });

        [Fact]
        public void AdjustTxWritesTheChosenValueToTheUnit() => Phone.Run(async phone =>
        {
            var address = await phone.OpenAddress(300, 400);
            // The TX dialog is answered with Phone.Adjust, which completes when the dialog closes,
            // after choosing LE index 4 and saving; any other dialog gets Phone's default answer.
            phone.Answer = (name, args) => name == "ShowAdjustTxDialogAsync" ? phone.Adjust((AdjustTxDialogViewModel)args[0], dialog => dialog.LeTxIndex = 4) : null;
            phone.Tap<AdjustTxDashboardCommand>(address);
            var adjust = await phone.Shown<AdjustTxViewModel>();
            // Only a unit that is both tracked and adjustable can be selected, which opens the
            // dialog answered above.
            await phone.Until(() => adjust.Units.OfType<AdjustTxItemViewModel>().Any(u => u.IsTracked && u.IsAdjustable), "tracked unit");
            adjust.SelectUnitCommand.Execute(adjust.Units.OfType<AdjustTxItemViewModel>().Single(u => u.IsTracked));
            // The unit's BLE TX power ends up equal to the chosen index, 4.
            await phone.Until(() => phone.Unit(100).TxPowerBle == 4, "TX written");
            adjust.DoneCommand.Execute(null);
            // Done leaves the adjust screen, and the address screen is on top again.
            Assert.IsType<JobAddressViewModel>(phone.App.Views.Top);
        });

        [Fact]
        public void BtModeLeOnlyAndDualAndOnlineConfigurationCallTheRelayAndShowItsSuccess() => Phone.Run(async phone =>
        {
            // Address 401 is used here rather than 400, and its unit is the one configured.
            var address = await phone.OpenAddress(300, 401);
            foreach (var tap in new Func<DashboardCommand>[] { () => phone.Tap<ConfigureLeOnlyDashboardCommand>(address),
                         () => phone.Tap<ConfigureDualDashboardCommand>(address), () => phone.Tap<ConfigureOnlineDashboardCommand>(address) })
            {
                // Cleared before each command, so the assertion below sees only that command's
                // messages.
                phone.Said.Clear();
                var command = tap();
                // The next command is tapped only after this one ends and the address reports its
                // unit discovered.
                await phone.Until(() => !command.IsBusy && address.UnitWasDiscovered, command.GetType().Name);
                // Exactly one dialog, the success message; an error or an extra prompt would fail
                // the comparison.
                Assert.Equal(new[] { "ShowOkMessage: " + InstallApp.CoreNew.Strings.Shared.SuccessfullConfigured }, phone.Said);
            }
        });

        [Fact]
        public void ManageLedsSwitchesTheUnitsLeds() => Phone.Run(async phone =>
        {
            var address = await phone.OpenAddress(300, 400);
            var leds = phone.Tap<ManageLedsDashboardCommand>(address);
            // A LED mask of 1 is the state the test treats as LEDs on.
            await phone.Until(() => phone.Unit(100).LedMask == 1 && !leds.IsBusy, "LEDs on");
        });

        [Fact]
        public void DfuUpdateOfTheAttachedUnitUploadsTheNewFirmware_UpToDateAsksToForce() => Phone.Run(async phone =>
        {
            // Another door's unit is seen ahead of the target.
            var target = phone.App.Units.Single(p => p.Unit.Id == 100);
            BluetoothAir.Unregister(target);
            BluetoothAir.Register(target);
            // The other units' versions are taken before the update, so the assertion after it
            // shows that only the target was flashed.
            var others = phone.App.Units.Where(p => p != target).Select(p => p.Unit.SoftwareVersion).ToArray();
            var address = await phone.OpenAddress(300, 400);
            var dfu = phone.Tap<DFUUpdateAttachedUnitDashboardCommand>(address);
            // Firmware 4.71 on unit 100 means the upload reached the attached unit.
            await phone.Until(() => phone.Unit(100).SoftwareVersion == new Version(4, 71) && !dfu.IsBusy, "firmware 4.71");
            Assert.Equal(others, phone.App.Units.Where(p => p != target).Select(p => p.Unit.SoftwareVersion));
            // After the update the address reloads its key, which now reports no firmware update
            // available.
            await phone.Until(() => address.Key?.FirmwareUpdateAvailable == false && address.UnitWasDiscovered, "key reloaded");

            // The force question is answered No, so the second update stops at the prompt; its
            // text is still recorded in Said.
            phone.Answer = (name, args) => name == "ShowYesNoQuestionAsync" ? Task.FromResult(false) : null;
            dfu = phone.Tap<DFUUpdateAttachedUnitDashboardCommand>(address);
            await phone.Until(() => phone.Saw(InstallApp.CoreNew.Strings.DFUUpdateResources.ForceUpdateText) && !dfu.IsBusy, "force prompt");
        });

        [Fact]
        public void DfuUpdateOfADetachedUnitStartsTheModule_AfterDfuCheckOpensTheUnit() => Phone.Run(async phone =>
        {
            var dashboard = await phone.LogIn();
            // With this login, the test lock command opens the combined Bluetooth and QR list;
            // other logins reach other screens.
            phone.Tap<TestLockDashboardCommand>(dashboard);
            var list = await phone.Shown<TestLockAndQRListViewModel>();
            await phone.Until(() => list.Units.Any(u => u.BluetoothAddress == "D0A1B2C3D4E8"), "unit listed");
            list.SelectUnitCommand.Execute(list.Units.First(u => u.BluetoothAddress == "D0A1B2C3D4E8"));
            var test = await phone.Shown<TestLockDashboardViewModel>();
            await phone.Until(() => test.UnitWasDiscovered, "unit found");
            phone.Tap<DFUUpdateDetachedUnitDashboardCommand>(test);
            var check = await phone.Shown<AfterDFUCheckViewModel>();
            // The module is already started for the unit's address by the time the check screen is
            // on top.
            Assert.Equal("D0A1B2C3D4E8", phone.DfuModule.StartedFor);
            await phone.Until(() => check.UnitWasDiscovered, "unit found after DFU");
            check.TestOpenCommand.Execute(null);
            // ShowDashboard turning true is taken as the end of the test open, and unit 103 has to
            // be open.
            await phone.Until(() => check.ShowDashboard, "open tested");
            Assert.True(phone.Unit(103).IsOpen);
        });

        [Fact]
        public void TestLockFromTheBluetoothListReadsAndWritesLockSettings() => Phone.Run(async phone =>
        {
            // This login reaches the Bluetooth-only test lock list.
            var dashboard = await phone.LogIn("tech2", "tech2pass");
            phone.Tap<TestLockDashboardCommand>(dashboard);
            var list = await phone.Shown<TestLockListViewModel>();
            await phone.Until(() => list.Units.Any(u => u.BluetoothAddress == "D0A1B2C3D4E5"), "unit listed");
            list.SelectUnitCommand.Execute(list.Units.First(u => u.BluetoothAddress == "D0A1B2C3D4E5"));
            var test = await phone.Shown<TestLockDashboardViewModel>();
            await phone.Until(() => test.DashboardCommands.Any(c => c is LockSettingsDashboardCommandNoQRCode), "unit found");
            phone.Tap<LockSettingsDashboardCommandNoQRCode>(test);
            var settings = await phone.Shown<LockSettingsViewModel>();
            await phone.Until(() => settings.Groups.Any() && !settings.IsBusy, "settings read");
            var torque = settings.Groups.SelectMany(g => g).OfType<TalvatroSettingsPercentageViewModel>().First();
            // The first percentage setting reads 80 from the unit before it is changed to 55.
            Assert.Equal(80, torque.Value);
            torque.NewValue = 55;
            settings.SaveCommand.Execute(null);
            await phone.Until(() => phone.Saw(InstallApp.CoreNew.Strings.Shared.SuccessfullConfigured), "saved");
            // The settings screen is closed, and the same command is tapped again, so the 55 below
            // comes from a fresh read.
            phone.App.Views.Close(settings);
            phone.Tap<LockSettingsDashboardCommandNoQRCode>(test);
            settings = await phone.Shown<LockSettingsViewModel>();
            await phone.Until(() => settings.Groups.Any() && !settings.IsBusy, "settings read again");
            Assert.Equal(55, settings.Groups.SelectMany(g => g).OfType<TalvatroSettingsPercentageViewModel>().First().Value);
            // The list hidden under the unit's screens and shown again scans again on its tab.
            list.OnHidden();
            list.OnShownAsync();
            // After being hidden and shown again, the list has to be scanning and must list the
            // unit again.
            await phone.Until(() => list.IsScanning && list.Units.Any(u => u.BluetoothAddress == "D0A1B2C3D4E5"), "listed again");
        });

        [Fact]
        public void TestLockFromTheQrScanCallsTheRelaysOpenAndConnectsToTheUnitItNames() => Phone.Run(async phone =>
        {
            // This login goes straight to the QR scan screen.
            var dashboard = await phone.LogIn("tech3", "tech3pass");
            // Queued before the scan, so the scanner returns this code; an empty queue would give
            // null, as a cancel does.
            phone.QrCodes.Enqueue("TLV-103");
            phone.Tap<TestLockDashboardCommand>(dashboard);
            var scan = await phone.Shown<QrScanViewModel>();
            var labels = new List<string>();
            // Every change of the shown address is recorded, so the order of the labels can be
            // checked.
            scan.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(scan.BluetoothAddress)) labels.Add(scan.BluetoothAddress); };
            scan.ScanCommand.Execute(null);
            await phone.Until(() => labels.LastOrDefault() == "D0A1B2C3D4E8", "QR read and shown");
            // The label passes through the no-QR text before it shows the address looked up for
            // TLV-103.
            Assert.Equal(new[] { InstallApp.CoreNew.Strings.QRScan.NoQr, "D0A1B2C3D4E8" }, labels);
            var open = scan.DashboardCommands.OfType<OpenOnlineByQrDashboardCommand>().Single();
            open.Command.Execute(null);
            // A connection count above zero on unit 103 shows that the relay's open led to a
            // connection.
            await phone.Until(() => !open.IsBusy && phone.Unit(103).ConnectionCounter > 0, "connected by the relay's open");
            Assert.Empty(phone.Said);
            // A code the server does not know leaves no command a unit to act on.
            phone.QrCodes.Enqueue("TLV-999");
            scan.ScanCommand.Execute(null);
            // The failed lookup shows the error text as the label.
            await phone.Until(() => labels.LastOrDefault() == InstallApp.CoreNew.Strings.QRScan.Error, "lookup failed");
            Assert.All(scan.DashboardCommands.OfType<OnlineByQrDashboardCommand>(), command => Assert.False(command.IsEnabled));
        });

        [Fact]
        public void TestLockFromTheBluetoothAndQrListChangesTheHardwareType() => Phone.Run(async phone =>
        {
            var dashboard = await phone.LogIn();
            // The queued code is the one the list's scan command reads.
            phone.QrCodes.Enqueue("TLV-103");
            phone.Tap<TestLockDashboardCommand>(dashboard);
            var list = await phone.Shown<TestLockAndQRListViewModel>();
            list.ScanCommand.Execute(null);
            var test = await phone.Shown<TestLockDashboardViewModel>();
            // The dashboard that opens carries the scanned code.
            Assert.Equal("TLV-103", test.QRCode);
            await phone.Until(() => test.DashboardCommands.Any(c => c is ChangeHWTypeDashboardCommand), "unit found");
            var change = phone.Tap<ChangeHWTypeDashboardCommand>(test);
            await phone.Until(() => !change.IsBusy && phone.Said.Any(s => s.StartsWith("ShowOkMessage")), "changed");
            // The change reaches the unit itself, whose hardware type becomes WiFiOnlineWithMotor.
            Assert.Equal(UnitType.WiFiOnlineWithMotor, phone.App.Units.Single(p => p.Unit.Id == 103).Unit.HardwareType);
            // Cleared, so reading the logs can be checked to have shown no dialog at all.
            phone.Said.Clear();
            var logs = phone.Tap<ReadLogsOnlineDashboardCommand>(test);
            await phone.Until(() => !logs.IsBusy, "logs read");
            Assert.Empty(phone.Said);
        });

        [Fact]
        public void ManufacturerTestScansTheQrThenCallsTheRelaysOpenAndConnectsToTheUnit() => Phone.Run(async phone =>
        {
            var dashboard = await phone.LogIn();
            phone.QrCodes.Enqueue("TLV-101");
            phone.Tap<ManufacturerTestDashboardCommand>(dashboard);
            // The QR screen comes first and reads TLV-101, then gives way to the manufacturer
            // dashboard.
            await phone.Shown<ManufacturerTestQrScanViewModel>();
            var test = await phone.Shown<ManufacturerTestDashboardViewModel>();
            await phone.Until(() => phone.Unit(101).ConnectionCounter > 0 && test.DashboardCommands.OfType<OpenOnlineDashboardCommand>().All(c => !c.IsBusy), "connected by the relay's open");
            // The dashboard names unit 101 by its Bluetooth address.
            Assert.Equal("D0A1B2C3D4E6", test.BluetoothAddress);
        });

        [Fact]
        public void MountWizardRunsAllStepsToTheCommentAndPhoto() => Phone.Run(async phone =>
        {
            var address = await phone.OpenAddress(300, 400);
            address.StartWizardCommand.Execute(null);
            await phone.Shown<MountWizardViewModel>();
            (await phone.Shown<WannaReplaceUnitMountWizardViewModel>()).YesCommand.Execute(null);
            await phone.Shown<ReadUnitDataMountWizardViewModel>();
            var configure = await phone.Shown<ConfigureLockMountWizardViewModel>();
            configure.ConfigureCommand.Execute(null);
            var settings = await phone.Shown<LockSettingsViewModel>();
            await phone.Until(() => settings.Groups.Any(), "settings read");
            // Closing the settings screen returns to the configure step, where the current
            // settings are kept.
            phone.App.Views.Close(settings);
            configure.KeepCurrentSettingsCommand.Execute(null);
            (await phone.Shown<TestUnitOpenMountWizardViewModel>()).PerformActionCommand.Execute(null);
            // The test open step is awaited until unit 100 reports open; the lock step that
            // follows is not awaited on the unit.
            await phone.Until(() => phone.Unit(100).IsOpen, "test open");
            (await phone.Shown<TestUnitLockMountWizardViewModel>()).PerformActionCommand.Execute(null);
            var adjust = await phone.Shown<AdjustTxMountWizardViewModel>();
            adjust.PerformActionCommand.Execute(null);
            (await phone.Shown<AdjustTxViewModel>()).DoneCommand.Execute(null);
            var instructions = await phone.Shown<SpecialDoorInstructionsMountWizardViewModel>();
            await phone.Until(() => instructions.DoorProperties != null && instructions.Key != null, "door properties");
            Assert.Equal(BtMode.DUAL, instructions.BtMode);
            // The instructions show the unit's BT mode and its battery voltage, the same 3100 that
            // the status screen reads.
            Assert.Equal(3100, instructions.BatteryVoltage);
            // The door property with bit 1 is switched on; the stored property checked after
            // completion reflects this choice.
            instructions.DoorProperties.Single(p => p.Bit == 1).ShouldBeEnabled = true;
            instructions.NextStepCommand.Execute(null);
            var tools = await phone.Shown<AdditionalToolsMountWizardViewModel>();
            await phone.Until(() => tools.Key != null, "key");
            // Address 400 is offered bundles B1 and B9; checking the first one leads to a
            // tool-bundle entry in the history.
            Assert.Equal(new[] { "B1", "B9" }, tools.ToolBundles.SelectMany(g => g).Select(b => b.Bundle.Id));
            tools.ToolBundles.First().First().IsChecked = true;
            tools.NextStepCommand.Execute(null);
            (await phone.Shown<DFUMountWizardViewModel>()).YesCommand.Execute(null);
            // Yes on the DFU step starts the module for the unit's address.
            Assert.Equal("D0A1B2C3D4E5", phone.DfuModule.StartedFor);
            (await phone.Shown<ReadyToCompleteMountWizardViewModel>()).CompleteCommand.Execute(null);
            // CommentWithPhoto takes the photo, saves, and fails if an OK message was shown while
            // saving.
            await phone.CommentWithPhoto("Mounted");
            Assert.Equal(InstallJobAddressStatus.COMPLETED, (await phone.App.Kernel.Get<IJobsService>().GetJobAddressAsync(400, None)).Status);
            // The door property saved for address 200 reads "3".
            Assert.Equal("3", await phone.App.Kernel.Get<IDoorPropertiesService>().GetAddressDoorProperty(200, None));
            var history = await phone.App.Kernel.Get<ICommentsAndQuestionsService>().LoadHistoryAsync(400, None);
            Assert.Contains(history, c => c.Message == "Mounted");
            Assert.Contains(history, c => c.Parameters?.Any(p => p.AnyObjectValueType == AnyObject.AnyObjectType.ToolBundle) == true);
        });

        [Fact]
        public void UnmountWizardCompletesTheAddress() => Phone.Run(async phone =>
        {
            // Job 301, address 405: this wizard goes straight to its ready-to-complete step.
            var address = await phone.OpenAddress(301, 405);
            address.StartWizardCommand.Execute(null);
            await phone.Shown<UnmountWizardViewModel>();
            (await phone.Shown<ReadyToCompleteUnmountWizardViewModel>()).CompleteCommand.Execute(null);
            await phone.CommentWithPhoto("Unit taken down");
            var done = await phone.App.Kernel.Get<IJobsService>().GetJobAddressAsync(405, None);
            Assert.Equal(InstallJobAddressStatus.COMPLETED, done.Status);
            // Once completed, the address no longer has a unit.
            Assert.Null(done.Address.Unit);
        });

        [Fact]
        public void MaintainAndReplaceBatteryWizardsReportToolsAndActions() => Phone.Run(async phone =>
        {
            var address = await phone.OpenAddress(300, 401);
            address.StartWizardCommand.Execute(null);
            await phone.Shown<MaintainWizardViewModel>();
            var tools = await phone.Shown<AdditionalToolsMaintainWizardViewModel>();
            // Address 401 is offered B2 and B9, which differ from the mount wizard's bundles at
            // address 400.
            Assert.Equal(new[] { "B2", "B9" }, tools.ToolBundles.SelectMany(g => g).Select(b => b.Bundle.Id));
            tools.ToolBundles.First().First().IsChecked = true;
            tools.NextStepCommand.Execute(null);
            (await phone.Shown<ReadyToCompleteMaintainWizardViewModel>()).CompleteCommand.Execute(null);
            // A null comment: the step is saved with only the photo.
            await phone.CommentWithPhoto(null);
            // The address shown again takes the completed address and looks for its unit before the person goes on.
            await phone.Until(() => address.JobAddress.Status == InstallJobAddressStatus.COMPLETED && address.UnitWasDiscovered, "the address refreshed");

            // The old unit of the battery round speaks DECEP over classic Bluetooth.
            address = await phone.OpenAddress(301, 403);
            // Unit 102 has to open before its maintain wizard starts.
            var open = phone.Tap<OpenDashboardCommand>(address);
            await phone.Until(() => phone.Unit(102).IsOpen && !open.IsBusy, "DECEP open");
            address.StartWizardCommand.Execute(null);
            await phone.Shown<MaintainWizardViewModel>();
            var actions = await phone.Shown<PerformedActionsMaintainWizardViewModel>();
            // Next with no action chosen brings up the select-one-action message, and the step
            // stays.
            actions.NextStepCommand.Execute(null);
            Assert.Contains(phone.Said, s => s.Contains(InstallApp.CoreNew.Strings.Wizard.SelectOneAction));
            actions.Actions.First(a => a.PerformedAction == PerformedAction.BATTERY_REPLACED).WasPerformed = true;
            // With battery replaced chosen, the wizard moves on.
            actions.NextStepCommand.Execute(null);
            (await phone.Shown<ReadyToCompleteMaintainWizardViewModel>()).CompleteCommand.Execute(null);
            await phone.CommentWithPhoto("New battery");
            var jobs = phone.App.Kernel.Get<IJobsService>();
            foreach (var id in new[] { 401, 403 })
                Assert.Equal(InstallJobAddressStatus.COMPLETED, (await jobs.GetJobAddressAsync(id, None)).Status);
            // The chosen action is stored as a history parameter holding the enum name.
            Assert.Contains(await phone.App.Kernel.Get<ICommentsAndQuestionsService>().LoadHistoryAsync(403, None),
                c => c.Parameters?.Any(p => p.Value?.ToString() == nameof(PerformedAction.BATTERY_REPLACED)) == true);
        });

        [Fact]
        public void ReplaceUnitMountsAnotherUnitAfterTheBoxImageCheck() => Phone.Run(async phone =>
        {
            var address = await phone.OpenAddress(300, 401);
            phone.Tap<ReplaceUnitDashboardCommand>(address);
            await phone.Shown<MountWizardViewModel>();
            var units = await phone.Shown<AvailableUnitsMountWizardViewModel>();
            // Both units must be listed, each with its second line filled in, before one is
            // picked.
            await phone.Until(() => new[] { "D0A1B2C3D4E5", "D0A1B2C3D4E8" }.All(bt => units.DiscoveredUnits.Any(u => u.BluetoothAddress == bt && u.SecondLineText != null)), "units checked");
            // The unit ending E5 is listed but cannot be selected; the unit ending E8 is taken
            // instead.
            Assert.False(units.DiscoveredUnits.Single(u => u.BluetoothAddress == "D0A1B2C3D4E5").IsSelectable);
            units.SelectUnitCommand.Execute(units.DiscoveredUnits.Single(u => u.BluetoothAddress == "D0A1B2C3D4E8"));
            await phone.Shown<ReadUnitDataMountWizardViewModel>();
            var box = await phone.Shown<SelectBoxImageMountWizardViewModel>();
            // The wrong box image brings up the message that the box should look different;
            // Motorlock then lets the wizard go on.
            box.SelectImageCommand.Execute("Strike");
            Assert.Contains(phone.Said, s => s.Contains(InstallApp.CoreNew.Strings.Wizard.UnitBoxShouldLookDifferently));
            box.SelectImageCommand.Execute("Motorlock");
            (await phone.Shown<TestUnitOpenMountWizardViewModel>()).PerformActionCommand.Execute(null);
            (await phone.Shown<AdjustTxMountWizardViewModel>()).PerformActionCommand.Execute(null);
            (await phone.Shown<AdjustTxViewModel>()).DoneCommand.Execute(null);
            var instructions = await phone.Shown<SpecialDoorInstructionsMountWizardViewModel>();
            await phone.Until(() => instructions.DoorProperties != null && instructions.Key != null, "door properties");
            instructions.NextStepCommand.Execute(null);
            (await phone.Shown<ReadyToCompleteMountWizardViewModel>()).CompleteCommand.Execute(null);
            await phone.CommentWithPhoto("Replaced");
            // Address 401 now carries the unit ending E8 that was chosen above.
            Assert.Equal("D0A1B2C3D4E8", (await phone.App.Kernel.Get<IJobsService>().GetJobAddressAsync(401, None)).Address.Unit.BluetoothAddress);
        });
    }
}
