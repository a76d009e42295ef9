/*
 * Holds job address list items as an observable collection tagged with a street and an optional
 * address status, both set once in the constructor and read-only afterwards.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.Jobs
{
	public class JobAddressGroupViewModel : ObservableCollection<JobAddressListItemViewModel>
	{
		public JobAddressGroupViewModel(string street, InstallJobAddressStatus? status, IEnumerable<JobAddressListItemViewModel> collection) : base(collection)
		{
			Street = street;
			Status = status;
		}

		public string Street { get; private set; }

		public InstallJobAddressStatus? Status { get; private set; }
	}
}
