/*
 * Represents one linked address as a row: it loads the key for that address within the job address
 * at construction and exposes open and lock commands. Those commands hand the row to the Open and
 * Lock callbacks set by the owning list.
 */
using System;
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using GalsaNix.Services.Models;
using GalsaNix.Services.Keys;
using System.Threading;

namespace InstallApp.CoreNew.ViewModels.JobAddresses
{
	public class LinkedAddressViewModel : BaseViewModel
	{
		private readonly int _jobAddressId;
		private readonly IUnitsManager _unitsManager;
		private bool _canExecute = true;


		public LinkedAddressViewModel(ILogService logService, IDialogManager dialogManager, IUnitsManager unitsManager, int jobAddressId, Address linkedAddress)
			: base(logService, dialogManager)
		{
			_unitsManager = unitsManager;
			_jobAddressId = jobAddressId;
			LinkedAddress = linkedAddress;
			// LoadKey is async void, so the constructor returns before the key arrives; CanOpen
			// and CanLock update when Key is set.
			LoadKey();
		}



		public Address LinkedAddress { get; }



		private bool _isLocking;
		private bool _isOpening;
		private UnitKey _key;



		public UnitKey Key
		{
			get { return _key; }
			set
			{
				_key = value;
				RaisePropertyChanged();
				RaisePropertyChanged(() => CanOpen);
				RaisePropertyChanged(() => CanLock);
			}
		}



		public Action<LinkedAddressViewModel> Open { get; set; }

		private CoreCommand _openCommand;
		/// <summary>
		/// Calls the owner's Open callback with this row, so Open must be assigned before the
		/// command runs.
		/// </summary>
		public CoreCommand OpenCommand => _openCommand ?? (_openCommand = new CoreCommand(() => { Open(this); }));
	


		public Action<LinkedAddressViewModel> Lock { get; set; }

		private CoreCommand _lockCommand;
		public CoreCommand LockCommand => _lockCommand ?? (_lockCommand = new CoreCommand(() => { Lock(this); }));



		public bool IsOpening
		{
			get { return _isOpening; }
			set
			{
				_isOpening = value;
				RaisePropertyChanged();
			}
		}

		public bool IsLocking
		{
			get { return _isLocking; }
			set
			{
				_isLocking = value;
				RaisePropertyChanged();
			}
		}



		public bool CanOpen => Key != null;

		/// <summary>
		/// Locking needs IsLockable to be exactly true; a missing key or a null flag disables it.
		/// </summary>
		public bool CanLock => Key?.IsLockable == true;



		/// <summary>
		/// Set by the owning list to the inverse of its busy state.
		/// </summary>
		public bool CanExecute
		{
			get { return _canExecute; }
			set
			{
				_canExecute = value;
				RaisePropertyChanged();
			}
		}



		private async void LoadKey()
		{
			await LoadAsync(async cancellationToken =>
			{
				Key = await _unitsManager.GetKeyForLinkedAddressAsync(cancellationToken, LinkedAddress.Id, _jobAddressId);
			});
		}
	}
}
