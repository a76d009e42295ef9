/*
 * Lists the install jobs returned by the jobs service and filters them by search text. Each load
 * replaces the private cache. FilterJobs then builds Jobs from that cache and the current
 * SearchText, and sets Text to a status message for no jobs, no matches or a failed load. The list
 * loads each time the screen is shown and on refresh. Tapping a job or the add command moves to
 * the job screen or the new-job screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using GalsaNix.Services.Context;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.Jobs
{
    public class JobListViewModel : BaseFullScreenViewModel
    {
        private readonly IAppContext _appContext;
        private readonly IJobsService _jobsService;
        private CoreCommand _addJobCommand;
        private CoreCommand _refreshCommand;
        private IEnumerable<InstallJob> _jobs;
        /// <summary>
        /// Full result of the last load; changing SearchText filters it again without calling the
        /// service.
        /// </summary>
        private IEnumerable<InstallJob> _jobsCache;
        private CoreCommand<InstallJob> _openJobCommand;
        private string _searchText;
        /// <summary>
        /// Status message for the list area; it is empty while jobs are shown.
        /// </summary>
        private string _text;

        public JobListViewModel(ILogService logService, IDialogManager dialogManager, IJobsService jobsService, IAppContext appContext)
            : base(logService, dialogManager)
        {
            _jobsService = jobsService;
            _appContext = appContext;
        }

        public override string Title
        {
            get
            {
                return Strings.JobList.Title;
            }
        }

        protected override ResourceManager ResourceManager
        {
            get
            {
                return Strings.JobList.ResourceManager;
            }
        }

        public IEnumerable<InstallJob> Jobs
        {
            get { return _jobs; }
            set
            {
                _jobs = value;
                RaisePropertyChanged(() => Jobs);
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged(() => SearchText);
                // Each change of the search text filters the cached list at once, so typing never
                // triggers a reload.
                FilterJobs();
            }
        }


        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged(() => Text);
            }
        }

        public CoreCommand<InstallJob> OpenJobCommand
        {
            get { return _openJobCommand ?? (_openJobCommand = new CoreCommand<InstallJob>(OpenJob)); }
        }

        public CoreCommand AddJobCommand
        {
            get
            {
                return _addJobCommand ?? (_addJobCommand = new CoreCommand(AddJob));
            }
        }

        public bool CanAddJob
        {
            // True when the security config holds at least one permission of type INSTALLJOB_EDIT.
            get { return _appContext.SecurityConfig.Permissions.Any(permission => permission.Type == PermissionType.INSTALLJOB_EDIT); }
        }

        public CoreCommand RefreshCommand
        {
            get { return _refreshCommand ?? (_refreshCommand = new CoreCommand(Refresh)); }
        }

        public override async void OnShownAsync()
        {
            base.OnShownAsync();
            // Reloads on every show, so coming back to this screen fetches the list again.
            await LoadJobsAsync();
        }

        private Task LoadJobsAsync()
        {
            return LoadAsync(async cancellationToken =>
            {
                // Text and cache are cleared first, so a failed load leaves an empty list with
                // only the failure message.
                Text = string.Empty;
                _jobsCache = new List<InstallJob>();
                try
                {
                    var installJobs = await _jobsService.LoadInstallJobsAsync(cancellationToken);
                    _jobsCache = new List<InstallJob>(installJobs);
                    FilterJobs();
                }
                catch
                {
                    // The message is set before the rethrow so the user sees it while the
                    // exception carries on into LoadAsync.
                    Text = Strings.JobList.FailedToLoad;
                    throw;
                }
            });
        }

        private void FilterJobs()
        {
            var query = SearchText;
            var notificationText = string.Empty;

            // An empty or null search shows the whole cache, and an empty cache yields the no-jobs
            // message.
            if (string.IsNullOrEmpty(query))
            {
                Jobs = _jobsCache;
                if (!Jobs.Any())
                {
                    notificationText = Strings.JobList.NoJobs;
                }
            }
            else
            {
                // Lower-casing the query makes the name match case-insensitive, while the Id must
                // start with the query. For example, "12" keeps Id 1203 and a job named "Block
                // 12B".
                query = query.ToLower();
                Jobs =
                    _jobsCache.Where(jobViewModel => jobViewModel.Id.ToString().StartsWith(query)
                                                     ||
                                                     jobViewModel.Name.ToLower().Contains(query)).ToList();
                if (!Jobs.Any())
                {
                    notificationText = Strings.JobList.NoFilteredJobs;
                }
            }

            // A descending sort on a boolean puts BATTERY_ACTIVE jobs first. OrderByDescending
            // keeps the order of equal items, so the other jobs stay in filtered order. Jobs now
            // holds a lazy query over the filtered list and raises its change notification a
            // second time.
            Jobs = Jobs.OrderByDescending(j => Enum.Equals(AutoOrderJobType.BATTERY_ACTIVE, j.AutoOrderJobType));
            Text = notificationText;
        }

        private void OpenJob(InstallJob job)
        {
            // The chosen job is passed to the job screen as its navigation parameter.
            NavigateTo<JobViewModel>(job);
        }

        private void AddJob()
        {
            NavigateTo<NewJobViewModel>();
        }

        private async void Refresh()
        {
            // Runs the same load as OnShownAsync.
            await LoadJobsAsync();
        }
    }
}
