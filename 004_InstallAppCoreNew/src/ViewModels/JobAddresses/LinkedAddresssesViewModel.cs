/*
 * Lists the linked addresses of the job address passed at navigation, one LinkedAddressViewModel
 * each. Each row's open and lock callbacks send the matching door command with that row's key
 * through the command executor. While the list is busy, every row is marked unable to execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using GalsaNix.Services.Keys;
using System.Threading;

namespace InstallApp.CoreNew.ViewModels.JobAddresses
{
	public class LinkedAddresssesViewModel : BaseFullScreenViewModel
	{
		private readonly ITalvatroCommandExecutor _talvatroCommandExecutor;
		private readonly IUnitsManager _unitsManager;
		private InstallJobAddress _jobAddress;
		private IEnumerable<LinkedAddressViewModel> _linkedAddresses;



		public LinkedAddresssesViewModel(ILogService logService, IDialogManager dialogManager, IUnitsManager unitsManager, ITalvatroCommandExecutor talvatroCommandExecutor)
			: base(logService, dialogManager)
		{
			_unitsManager = unitsManager;
			_talvatroCommandExecutor = talvatroCommandExecutor;
		}



		protected override Type ParameterType => typeof(InstallJobAddress);
		public override string Title => Strings.Dashboard.LinkedAddresses;

		public IEnumerable<LinkedAddressViewModel> LinkedAddresses
		{
			get { return _linkedAddresses; }
			set
			{
				_linkedAddresses = value;
				RaisePropertyChanged();
			}
		}



		/// <summary>
		/// Sends the row's first OpenDoor command through LoadAsync, with lambdas that set and
		/// clear the row's IsOpening flag.
		/// </summary>
		private async void OpenLinkedAddress(LinkedAddressViewModel obj)
		{
			await LoadAsync(
				cancellationToken => _talvatroCommandExecutor.ExecuteCommandsAsync(cancellationToken, obj.Key,
					obj.Key.Commands.FirstOrDefault(command => command.CommandType == TalvatroServerCommandType.OpenDoor)),
				() => obj.IsOpening = true, 
				() => obj.IsOpening = false);
		}



		/// <summary>
		/// Same as OpenLinkedAddress but with the first LockDoor command and the IsLocking flag.
		/// </summary>
		private async void LockLinkedAddress(LinkedAddressViewModel obj)
		{
			await LoadAsync(
				cancellationToken => _talvatroCommandExecutor.ExecuteCommandsAsync(cancellationToken, obj.Key,
					obj.Key.Commands.FirstOrDefault(command => command.CommandType == TalvatroServerCommandType.LockDoor)),
				() => obj.IsLocking = true,
				() => obj.IsLocking = false);
		}



		protected override void OnNavigatedToAsync(object parameter)
		{
			base.OnNavigatedToAsync(parameter);

			_jobAddress = parameter as InstallJobAddress;

			// ToArray builds the rows once. A lazy Select would construct new rows, each starting
			// another key load, every time the list is enumerated.
			if (_jobAddress?.LinkedAddresses != null)
				LinkedAddresses =
					_jobAddress.LinkedAddresses.Select(
						address =>
							new LinkedAddressViewModel(LogService, DialogManager, _unitsManager, _jobAddress.Id, address)
							{
								Open = OpenLinkedAddress,
								Lock = LockLinkedAddress,
							}).ToArray();
			else
				LinkedAddresses = new LinkedAddressViewModel[0];
		}



		protected override void OnIsBusyChanged()
		{
			base.OnIsBusyChanged();

			// Pushes the list's busy state to every row so no other row can start a command
			// meanwhile.
			foreach (var item in LinkedAddresses)
				item.CanExecute = !IsBusy;
		}
	}
}
