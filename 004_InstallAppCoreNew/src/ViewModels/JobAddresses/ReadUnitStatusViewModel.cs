/*
 * Reads status values from the unit whose key is passed at navigation and shows them in one row
 * per parameter. On start all rows are read in one batch ending with a disconnect command. Replies
 * are matched back to rows by data type as the executor reports each one. A single row can also be
 * re-read alone, and rows and the read-all command are disabled while busy.
 */
using System;
using System.Linq;
using MvvmCross.Core.ViewModels;
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services.Models;
using GalsaNix.Services.Keys;
using System.Resources;

namespace InstallApp.CoreNew.ViewModels.JobAddresses
{
	public class ReadUnitStatusViewModel : BaseFullScreenViewModel
	{
		private readonly ITalvatroCommandExecutor _talvatroCommandExecutor;

		public ReadUnitStatusViewModel(ILogService logService, IDialogManager dialogManager, ITalvatroCommandExecutor talvatroCommandExecutor)
			: base(logService, dialogManager)
		{
			_talvatroCommandExecutor = talvatroCommandExecutor;

			// Each row pairs a command with the data type of its reply; the CommandExecuted
			// handler finds the row by that data type.
			ParameterCommands = new[]
			{
				new ParameterCommandViewModel(logService, dialogManager)
				{
					TalvatroServerCommandType = TalvatroServerCommandType.GetBatteryVoltage,
					TalvatroUnitCommandDataType = TalvatroUnitCommandDataType.BatteryStatus,
					ParameterName = Strings.ReadUnitStatus.GetBatteryVoltage,
					ExecuteCommand = ExecuteSingle,
				},
				new ParameterCommandViewModel(logService, dialogManager)
				{
					TalvatroServerCommandType = TalvatroServerCommandType.GetSoftwareVersion,
					TalvatroUnitCommandDataType = TalvatroUnitCommandDataType.SoftwareVersion,
					ParameterName = Strings.ReadUnitStatus.GetSoftwareVersion,
					ExecuteCommand = ExecuteSingle,
				},
				new ParameterCommandViewModel(logService, dialogManager)
				{
					TalvatroServerCommandType = TalvatroServerCommandType.GetHardwareVersion,
					TalvatroUnitCommandDataType = TalvatroUnitCommandDataType.HardwareVersion,
					ParameterName = Strings.ReadUnitStatus.GetHardwareVersion,
					ExecuteCommand = ExecuteSingle,
				},
				new ParameterCommandViewModel(logService, dialogManager)
				{
					TalvatroServerCommandType = TalvatroServerCommandType.GetHardwareType,
					TalvatroUnitCommandDataType = TalvatroUnitCommandDataType.HardwareType,
					ParameterName = Strings.ReadUnitStatus.GetHardwareType,
					ExecuteCommand = ExecuteSingle,
				},
			};
		}



		public ParameterCommandViewModel[] ParameterCommands { get; }
		protected override ResourceManager ResourceManager => Strings.ReadUnitStatus.ResourceManager;
		private CoreCommand _executeAllCommand;
		private UnitKey _key;

		public UnitKey Key
		{
			get { return _key; }
			set
			{
				_key = value;
				RaisePropertyChanged(() => Title);
			}
		}

		/// <summary>
		/// Shows the key's Bluetooth address in upper case, or formats with null when no key is
		/// set.
		/// </summary>
		public override string Title => string.Format(Strings.ReadUnitStatus.Title, Key?.StringBluetoothAddress?.ToUpper());



		protected override Type ParameterType => typeof(UnitKey);

		/// <summary>
		/// Enabled only while not busy; OnIsBusyChanged raises the re-check.
		/// </summary>
		public CoreCommand ExecuteAllCommand => _executeAllCommand ?? (_executeAllCommand = new CoreCommand(ExecuteAll, () => !IsBusy));



		protected override void OnNavigatedToAsync(object parameter)
		{
			base.OnNavigatedToAsync(parameter);
			Key = parameter as UnitKey;
		}



		private async void ExecuteAll()
		{
			if (IsBusy) return;

			// With the four rows this yields five commands: the four reads in row order followed
			// by DisconnectAfter.
			var commands = ParameterCommands.Select(parameterCommand => new TalvatroServerCommand {Type = (int) parameterCommand.TalvatroServerCommandType}).ToList();
			commands.Add(new TalvatroServerCommand {Type = (int) TalvatroServerCommandType.DisconnectAfter});

			// Passes null for the single command and the list as the batch. The lambdas attach the
			// per-reply handler and mark all rows executing, then detach it and clear the flags.
			await LoadAsync(cancellationToken => _talvatroCommandExecutor.ExecuteCommandsAsync(cancellationToken, Key, null, commands.ToArray()),
			() =>
			{
				_talvatroCommandExecutor.CommandExecuted += TalvatroCommandExecutor_CommandExecuted;

				foreach (var item in ParameterCommands)
					item.IsExecuting = true;
			}, () =>
			{
				_talvatroCommandExecutor.CommandExecuted -= TalvatroCommandExecutor_CommandExecuted;

				foreach (var item in ParameterCommands)
					item.IsExecuting = false;
			});
		}



		void TalvatroCommandExecutor_CommandExecuted(object sender, ITalvatroCommandData e)
		{
			// A reply whose data type matches no row is ignored.
			var parameterCommand = ParameterCommands.FirstOrDefault(command => command.TalvatroUnitCommandDataType == e.CommandOptionType);
			if (parameterCommand == null) return;

			parameterCommand.ParameterValue = e.ToUserFriendlyString();
			// Clears the row as soon as its own reply arrives, without waiting for the whole
			// batch.
			parameterCommand.IsExecuting = false;
		}



		private async void ExecuteSingle(ParameterCommandViewModel parameterCommand)
		{
			await LoadAsync(async cancellationToken =>
			{
				var result = await _talvatroCommandExecutor.ExecuteCommandsAsync(cancellationToken, Key, null,
					new TalvatroServerCommand {Type = (int) parameterCommand.TalvatroServerCommandType});
				// Only the first result is shown, since one command is sent.
				parameterCommand.ParameterValue = result[0].ToUserFriendlyString();
			}, () => { parameterCommand.IsExecuting = true; }, () => { parameterCommand.IsExecuting = false; });
		}



		protected override void OnStarting()
		{
			base.OnStarting();
			// Reading starts automatically when the screen starts, using the Key set at
			// navigation.
			ExecuteAll();
		}



		protected override void OnIsBusyChanged()
		{
			base.OnIsBusyChanged();

			// Keeps the read-all command's enabled state and every row's CanExecute in step with
			// IsBusy.
			ExecuteAllCommand.RaiseCanExecuteChanged();

			foreach (var item in ParameterCommands)
				item.CanExecute = !IsBusy;
		}
	}
}
