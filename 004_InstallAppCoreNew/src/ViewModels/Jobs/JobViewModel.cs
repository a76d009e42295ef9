/*
 * Shows one install job full screen. The job passed in on navigation is reloaded from the jobs
 * service each time the screen is shown or refreshed. Its addresses become list item view models,
 * which are filtered by the search text and split into status tabs. Setting Job or
 * FilteredAddresses raises change notifications for every property derived from them, so the bound
 * counts, details and grouped lists update. FilterAddresses is the single place that rebuilds
 * FilteredAddresses; it runs after each load and on each search change. The grouping properties
 * then put dated addresses into one group and bucket undated ones by street or country.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using GalsaNix.Services.Context;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.ViewModels.JobAddresses;
using InstallApp.CoreNew.ViewModels.Messages;

namespace InstallApp.CoreNew.ViewModels.Jobs
{
    public class JobViewModel : BaseFullScreenViewModel
    {
        private readonly IAppContext _appContext;
        private readonly INotificationsManager _notificationsManager;
        private readonly ITalvatroServerDateTimeHelper _talvatroServerDateTimeHelper;
        private readonly IJobsService _jobsService;

        private CoreCommand _addJobAddressCommand;
        private CoreCommand _refreshCommand;
        /// <summary>
        /// Backing store for FilteredAddresses. Despite its name it holds the filtered set, not
        /// every address of the job.
        /// </summary>
        private IEnumerable<JobAddressListItemViewModel> _allAddresses;
        private InstallJob _job;
        /// <summary>
        /// Local short-date text for the job's update time. It is set only on navigation and
        /// LoadJobAsync does not recompute it, so JobDetails keeps the value from navigation after
        /// a reload.
        /// </summary>
        private string _jobUpdated;
        private CoreCommand<JobAddressListItemViewModel> _openAddressCommand;
        private string _searchText;
        private string _text;

        public JobViewModel(ILogService logService, IDialogManager dialogManager, IJobsService jobsService, ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper, IAppContext appContext, INotificationsManager notificationsManager)
            : base(logService, dialogManager)
        {
            _jobsService = jobsService;
            _talvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
            _appContext = appContext;
            _notificationsManager = notificationsManager;
        }

        public InstallJob Job
        {
            get { return _job; }

            set
            {
                _job = value;
                RaisePropertyChanged();

                // Title, details, counts and HasAnyAddresses are all read from Job, so each is
                // re-raised whenever the job object is replaced.
                RaisePropertyChanged(() => Title);
                RaisePropertyChanged(() => HasAnyAddresses);

                RaisePropertyChanged(() => JobDetails);

                RaisePropertyChanged(() => NewAddressesCount);
                RaisePropertyChanged(() => CompletedAddressesCount);
                RaisePropertyChanged(() => CancelledAddressesCount);
                RaisePropertyChanged(() => AllAddressesCount);
            }
        }

        public string JobDetails
        {
            // For a job with Id 42 this yields "42  |  " plus the localized Updated label, the
            // update date, a line break and the description.
            get { return String.Format("{0}  |  {1} {2}\n{3}", Job.Id, Strings.Job.Updated, _jobUpdated, Job.Description); }
        }
        
        protected override ResourceManager ResourceManager
        {
            get { return Strings.Job.ResourceManager; }
        }

        public override string Title
        {
            get { return String.Format(Strings.Job.Title, Job.Id); }
        }

        /// <summary>
        /// The counts use null-conditional access with ?? 0, so they read as zero before a job is
        /// set.
        /// </summary>
        public int NewAddressesCount
        {
            get { return Job?.NewAddressesCount ?? 0; }
        }

        public int CompletedAddressesCount
        {
            get { return Job?.CompletedAddressesCount ?? 0; }
        }


        public int CancelledAddressesCount
        {
            get { return Job?.CancelledAddressesCount ?? 0; }
        }


        public int AllAddressesCount
        {
            get { return Job?.AddressesCount ?? 0; }
        }

        public CoreCommand AddJobAddressCommand
        {
            get
            {
                // The command is created on first read and cached, so bindings always receive the
                // same instance.
                return _addJobAddressCommand ??
                       (_addJobAddressCommand = new CoreCommand(AddJobAddress));
            }
        }

        public CoreCommand RefreshCommand
        {
            get { return _refreshCommand ?? (_refreshCommand = new CoreCommand(Refresh)); }
        }

        public bool CanAddJobAddress
        {
            // Adding is allowed when any permission in the current security config has the
            // INSTALLJOB_EDIT type.
            get { return _appContext.SecurityConfig.Permissions.Any(permission => permission.Type == PermissionType.INSTALLJOB_EDIT); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged();
                // Refilters on every change, so the tabs follow each keystroke.
                FilterAddresses();
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged();
            }
        }

        public IEnumerable<JobAddressListItemViewModel> FilteredAddresses
        {
            get { return _allAddresses; }
            set
            {
                _allAddresses = value;

                // The grouping properties are computed from this value on each read, so raising
                // them here makes every tab rebuild.
                RaisePropertyChanged();

                RaisePropertyChanged(() => NewAddresses);
                RaisePropertyChanged(() => CompletedAddresses);
                RaisePropertyChanged(() => CancelledAddresses);
                RaisePropertyChanged(() => AllAddresses);
            }
        }

        public IEnumerable<JobAddressGroupViewModel> NewAddresses
        {
            get
            {
                // Filters to NEW items and tags the resulting groups with that status.
                var filteredAddresses =
                    FilteredAddresses.Where(address => address.JobAddress.Status == InstallJobAddressStatus.NEW);
                return GroupAddresses(filteredAddresses, InstallJobAddressStatus.NEW);
            }
        }

        public IEnumerable<JobAddressGroupViewModel> CompletedAddresses
        {
            get
            {
                var filteredAddresses =
                    FilteredAddresses.Where(address => address.JobAddress.Status == InstallJobAddressStatus.COMPLETED);
                return GroupAddresses(filteredAddresses, InstallJobAddressStatus.COMPLETED);
            }
        }

        public IEnumerable<JobAddressGroupViewModel> CancelledAddresses
        {
            get
            {
                // ERROR addresses are shown in the cancelled tab, and their groups are tagged
                // CANCELLED as well.
                var filteredAddresses =
                    FilteredAddresses.Where(address => address.JobAddress.Status == InstallJobAddressStatus.CANCELLED ||
                                                       address.JobAddress.Status == InstallJobAddressStatus.ERROR);
                return GroupAddresses(filteredAddresses, InstallJobAddressStatus.CANCELLED);
            }
        }

        public IEnumerable<JobAddressGroupViewModel> AllAddresses
        {
            // Passes no status, so these groups carry a null status and include every filtered
            // address.
            get { return GroupAddresses(FilteredAddresses); }
        }

        public bool HasAnyAddresses => Job.Addresses.Any();

        public CoreCommand<JobAddressListItemViewModel> OpenAddressCommand
        {
            get { return _openAddressCommand ?? (_openAddressCommand = new CoreCommand<JobAddressListItemViewModel>(OpenAddress)); }
        }

        protected override Type ParameterType
        {
            get { return typeof(InstallJob); }
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);

            // The as cast leaves Job null when the parameter is not an InstallJob; ParameterType
            // declares the expected type.
            Job = parameter as InstallJob;
            // Server time is converted to UTC, then to device local time, then formatted with the
            // culture's short date pattern "d".
            _jobUpdated = _talvatroServerDateTimeHelper.ToLocalUtc(Job.UpdatedDate).ToLocalTime().ToString("d");
        }

        public override async void OnShownAsync()
        {
            base.OnShownAsync();

            await LoadJobAsync();
            // The purge runs only after the awaited load returns, so messages arriving during the
            // load are cleared too.
            _notificationsManager.PurgeAll<AgjustTxDoneMessage>();
        }

        /// <summary>
        /// This is async void because the command takes a plain action; the load itself is
        /// delegated unchanged.
        /// </summary>
        private async void Refresh()
        {
            await LoadJobAsync();
        }

        private Task LoadJobAsync()
        {
            return LoadAsync(async cancellationToken =>
            {
                // Cleared first so a message from an earlier failure or empty result disappears
                // while loading.
                Text = string.Empty;

                try
                {
                    // Reloads by the current job's Id. The returned object replaces Job, whose
                    // setter re-raises every derived property before filtering runs.
                    Job = await _jobsService.LoadInstallJobsDetailsAsync(Job.Id, cancellationToken);
                    FilterAddresses();
                }
                catch
                {
                    // The failure message is set before rethrowing, so it stays visible whatever
                    // LoadAsync does with the exception.
                    Text = Strings.Job.FailedToLoad;

                    throw;
                }
            });
        }

        private void FilterAddresses()
        {
            // Without addresses nothing is rebuilt, and FilteredAddresses and Text keep their
            // previous values.
            if (Job?.Addresses == null)
                return;

            var query = SearchText;
            var text = string.Empty;

            if (string.IsNullOrEmpty(query))
            {
                // This is a deferred query, so Get creates new item view models each time it is
                // enumerated, for example by the Any check below and by each grouping property.
                FilteredAddresses =
                    Job.Addresses.Select(address =>
                    {
                        var jobAddressListItemViewModel = Get<JobAddressListItemViewModel>();
                        jobAddressListItemViewModel.JobAddress = address;
                        return jobAddressListItemViewModel;
                    });

                // An empty job shows NoAddresses, while an empty search result shows
                // NoFilterResults instead.
                if (!FilteredAddresses.Any())
                    text = Strings.Job.NoAddresses;
            }
            else
            {
                // Both sides are lowercased for a case-insensitive match, so the query "Oak" finds
                // the ShortName "Oakwood".
                query = query.ToLower();

                FilteredAddresses =
                    Job.Addresses.Where(address => address.Address.ShortName.ToLower().Contains(query))
                        .Select(address =>
                        {
                            var jobAddressListItemViewModel = Get<JobAddressListItemViewModel>();
                            jobAddressListItemViewModel.JobAddress = address;
                            return jobAddressListItemViewModel;
                        });

                if (!FilteredAddresses.Any())
                    text = Strings.Job.NoFilterResults;
            }

            // Text is assigned once at the end and is empty whenever results exist.
            Text = text;
        }

        private void AddJobAddress()
        {
        }

        private void OpenAddress(JobAddressListItemViewModel addressViewModel)
        {
            // The opened screen receives the underlying job address model, not the list item view
            // model.
            NavigateTo<JobAddressViewModel>(addressViewModel.JobAddress);
        }

        private IEnumerable<JobAddressGroupViewModel> GroupAddresses(IEnumerable<JobAddressListItemViewModel> addresses, InstallJobAddressStatus? status = null)
        {
            // An empty input yields an empty array, so the tab shows no groups.
            if (!addresses.Any())
                return new JobAddressGroupViewModel[0];

            // StartDate is a string, so "dated" here means a non-empty StartDate text.
            var addressesWithDates = addresses.Where(address => !string.IsNullOrEmpty(address.StartDate));

            var addressesWithoutDates = addresses.Where(address => string.IsNullOrEmpty(address.StartDate));

            var groups = new List<JobAddressGroupViewModel>();

            // add addresses with dates
            if (addressesWithDates.Any())
            {
                // Dated addresses form one group with a null key, ordered by StartDate then
                // EndDate as strings, so the order follows text comparison rather than date value.
                groups.Add(new JobAddressGroupViewModel(null, status,
                    addressesWithDates.OrderBy(address => address.StartDate).ThenBy(address => address.EndDate).ToList()));
            }
            
            // add addresses without date grouped by street
            if (!addressesWithoutDates.Any())
                return groups;

            // Addresses without a date are grouped by street, or by country when the street is
            // null; an address with neither forms a group with a null key.
            var streets = addressesWithoutDates.Select(addressViewModel => addressViewModel.JobAddress.Address.Street != null ? addressViewModel.JobAddress.Address.Street : addressViewModel.JobAddress.Address.Country).Distinct().ToList();

            foreach (var street in streets)
            {
                // An address joins the group whose key was chosen for it, so each address falls
                // into exactly one group.
                var addressesForStreet = addressesWithoutDates.Where(addressViewModel => (addressViewModel.JobAddress.Address.Street ?? addressViewModel.JobAddress.Address.Country) == street).ToList();
                var groupViewModel = new JobAddressGroupViewModel(street, status, addressesForStreet);

                // remove street from addresses in group
                foreach (var address in groupViewModel)
                {
                    // The group key is stripped from each display name, so in the street group
                    // "Main St" the name "Main St 5" shows as "5"; keyless groups only trim.
                    address.Address = street != null ? address.JobAddress.Address.Name.Replace(street, "").Trim() : address.JobAddress.Address.Name.Trim();
                }

                groups.Add(groupViewModel);
            }

            return groups;
        }
    }
}
