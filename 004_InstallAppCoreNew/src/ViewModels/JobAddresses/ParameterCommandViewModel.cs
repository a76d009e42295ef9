/*
 * Holds one readable unit parameter as a row: the command to send, the data type expected back, a
 * label and the displayed value. Reading is delegated to the ExecuteCommand callback set by the
 * owning screen.
 */
using System;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using MvvmCross.Core.ViewModels;

namespace InstallApp.CoreNew.ViewModels.JobAddresses
{
	public class ParameterCommandViewModel : BaseViewModel
	{
		public ParameterCommandViewModel(ILogService logService, IDialogManager dialogManager)
			: base(logService, dialogManager)
		{
			CanExecute = true;
		}



		public TalvatroServerCommandType TalvatroServerCommandType { get; set; }
		public TalvatroUnitCommandDataType TalvatroUnitCommandDataType { get; set; }
		public string ParameterName { get; set; }

		/// <summary>
		/// "---" is shown until a value is read and is restored whenever execution starts.
		/// </summary>
		private string _parameterValue = "---";
		public string ParameterValue
		{
			get { return _parameterValue; }
			set
			{
				_parameterValue = value;
				RaisePropertyChanged();
			}
		}

		private bool _canExecute;
		public bool CanExecute
		{
			get { return _canExecute; }
			set
			{
				_canExecute = value;
				RaisePropertyChanged();
			}
		}

		private bool _isExecuting;
		public bool IsExecuting
		{
			get { return _isExecuting; }
			set
			{
				_isExecuting = value;
				RaisePropertyChanged();

				// Only starting execution clears the value; setting false keeps whatever was read.
				if(value)
					ParameterValue = "---";
			}
		}



		public Action<ParameterCommandViewModel> ExecuteCommand { get; set; }

		private CoreCommand _readParameterValueCommand;
		/// <summary>
		/// Hands this row to ExecuteCommand, which must be assigned before the command runs.
		/// </summary>
		public CoreCommand ReadParameterValueCommand => _readParameterValueCommand ?? (_readParameterValueCommand = new CoreCommand(() => { ExecuteCommand(this); }));
	}
}
