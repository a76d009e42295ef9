/*
 * Lets the user pick the extra tool bundles used at a job address and reports that choice. The
 * screen opens with a job address and unit and asks the tool bundle service for the groups that
 * fit the unit's type. It wraps each group and each bundle in its own view model. Ticking a bundle
 * raises CheckedChanged, its group refreshes its summary and publishes
 * ToolBundlesListUpdateMessage, and the screen's subscription answers by re-raising ToolBundles.
 * The next-step command sends the checked bundles for the job address, publishes
 * ToolBundlesAddedMessage and closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.Messages;
using MvvmCross.Core.ViewModels;

namespace InstallApp.CoreNew.ViewModels.JobAddresses.History
{
    internal class AdditionalToolsHistoryViewModel : BaseFullScreenViewModel
    {
        private readonly INotificationsManager _notificationsManager;
        private readonly IToolBundlesService _toolBundlesService;
        private CoreCommand _nextStepCommand;
        private IEnumerable<ToolBundleGroupViewModel> _toolBundles;
        private InstallJobAddress _jobAddress;
        private Unit _unit;
        private CoreCommand _backCommand;
        private readonly object _token;

        protected override ResourceManager ResourceManager => Strings.Wizard.ResourceManager;

        public string BluetoothAddress => _unit?.BluetoothAddress;

        public CoreCommand BackCommand => _backCommand ?? (_backCommand = new CoreCommand(Back));

        private void Back()
        {
            Close(this);
        }

        public AdditionalToolsHistoryViewModel(
            ILogService logService,
            IDialogManager dialogManager,
            IToolBundlesService toolBundlesService,
            INotificationsManager notificationsManager)
            : base(logService, dialogManager)
        {
            _toolBundlesService = toolBundlesService;
            _notificationsManager = notificationsManager;
            // Any ToolBundlesListUpdateMessage, whether from a group after a tick or from a bundle
            // after its comment changes, re-raises ToolBundles so bound views refresh; the
            // returned token is kept in _token.
            _token = notificationsManager.Subscribe<ToolBundlesListUpdateMessage>(message => RaisePropertyChanged(nameof(ToolBundles)));
        }

        protected override System.Type ParameterType => typeof(System.Tuple<InstallJobAddress, Unit>);

        public CoreCommand NextStepCommand => _nextStepCommand ?? (_nextStepCommand = new CoreCommand(NextStep));

        public IEnumerable<ToolBundleGroupViewModel> ToolBundles
        {
            get { return _toolBundles; }
            set
            {
                _toolBundles = value;
                RaisePropertyChanged(nameof(ToolBundles));
            }
        }

        /// <summary>
        /// Flattens every group to its checked bundles, and is null until navigation has filled
        /// ToolBundles. The query is lazy, so it reads the ticks at the moment it is enumerated.
        /// </summary>
        protected IEnumerable<ToolBundle> SelectedToolBundles => ToolBundles?.SelectMany(group => group.Where(item => item.IsChecked)).Select(viewModel => viewModel.Bundle);

        private void NextStep()
        {
            NextAsync();
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            if (parameter == null)
            {
                return;
            }
            var data = (Tuple<InstallJobAddress, Unit>)parameter;
            _jobAddress = data.Item1;
            _unit = data.Item2;
            // A null unit passes a null unit type to the service. ToList keeps one set of group
            // view models, so the checked state and the event handlers wired in their constructors
            // survive repeated enumeration.
            var groups = _toolBundlesService.GetToolBundles(_unit?.UnitType);
            ToolBundles =
                groups.Select(group => new ToolBundleGroupViewModel(DialogManager, _notificationsManager, group)).ToList();
        }

        /// <summary>
        /// Needs a non-null navigation parameter, since _jobAddress.Id is read. The added message
        /// is published only after the report has completed, and the screen closes after that.
        /// </summary>
        protected async void NextAsync()
        {
            await _toolBundlesService.ReportUsedBundlesAsync(_jobAddress.Id, SelectedToolBundles, CancellationToken);
            _notificationsManager.Publish(new ToolBundlesAddedMessage(this));
            Close(this);
        }
    }

    public class ToolBundleGroupViewModel : BaseBaseViewModel, IEnumerable<ToolBundleViewModel>
    {
        private readonly ToolBundleGroup _group;
        private readonly IEnumerable<ToolBundleViewModel> _items;
        private readonly INotificationsManager _notificationsManager;

        public ToolBundleGroupViewModel(IDialogManager dialogManager, INotificationsManager notificationsManager, ToolBundleGroup group)
        {
            _group = group;
            _notificationsManager = notificationsManager;
            // ToList fixes the bundle view models, so the handlers attached below belong to the
            // same instances that are later enumerated and ticked.
            _items = group.Bundles.Select(bundle => new ToolBundleViewModel(dialogManager, notificationsManager, bundle)).ToList();
            foreach (var item in _items)
            {
                // Each tick change refreshes the comma list and its flag, then tells listeners,
                // including the history screen, that the list changed.
                item.CheckedChanged += (s, e) =>
                {
                    RaisePropertyChanged(() => SelectedItems);
                    RaisePropertyChanged(() => HasSelectedItems);
                    _notificationsManager.Publish(new ToolBundlesListUpdateMessage(this));
                };
            }
        }


        public string Title => _group.Description;

        /// <summary>
        /// Comma-joined Ids of the checked bundles in group order; with ids 3 and 7 checked the
        /// result is "3, 7".
        /// </summary>
        public string SelectedItems
            => string.Join(", ", _items.Where(item => item.IsChecked).Select(item => item.Bundle.Id));

        public bool HasSelectedItems => !string.IsNullOrEmpty(SelectedItems);

        public IEnumerator<ToolBundleViewModel> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ToolBundleViewModel : BaseBaseViewModel
    {
        private readonly IDialogManager _dialogManager;
        private readonly INotificationsManager _notificationsManager;
        private bool _isChecked;
        private CoreCommand _toolBundleClickCommand;

        public ToolBundleViewModel(IDialogManager dialogManager, INotificationsManager notificationsManager, ToolBundle bundle)
        {
            _dialogManager = dialogManager;
            _notificationsManager = notificationsManager;
            Bundle = bundle;
        }

        public ToolBundle Bundle { get; }

        /// <summary>
        /// Shares _isChecked with IsChecked but skips OnCheckedChanged, so setting it raises no
        /// CheckedChanged, opens no comment dialog and clears no comment; it still notifies
        /// IsChecked so the tick shows.
        /// </summary>
        public bool IsPreChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                RaisePropertyChanged(nameof(IsChecked));
                OnCheckedChanged();
            }
        }

        public CoreCommand ToolBundleClickCommand => _toolBundleClickCommand ?? (_toolBundleClickCommand = new CoreCommand(ToolBundleClick));

        public bool IsDescriptionClickable => Bundle.CanHaveFreeText && IsChecked;

        /// <summary>
        /// With both text and comment present, the comment goes on a new line in brackets, so
        /// "Ladder" and "2 m" give "Ladder", a line break, then "(2 m)"; otherwise the two are
        /// joined directly, which yields whichever one is set.
        /// </summary>
        public string Description
        {
            get
            {
                if (!string.IsNullOrEmpty(Bundle.Description) && !string.IsNullOrEmpty(Bundle.Comment))
                    return Bundle.Description +
                           (!string.IsNullOrEmpty(Bundle.Comment) ? $"\n({Bundle.Comment})" : string.Empty);
                return Bundle.Description + Bundle.Comment;
            }
        }

        /// <summary>
        /// Runs only for a checked bundle that allows free text. A null dialog result leaves the
        /// comment as it was; any other result replaces it, refreshes Description and publishes a
        /// list update.
        /// </summary>
        private async void ToolBundleClick()
        {
            if (!IsDescriptionClickable)
            {
                return;
            }
            string comment = await _dialogManager.ShowInputDialogAsync(
                    string.Format(Strings.Wizard.OtherActionDialogTitle, Bundle.Id), Bundle.Comment, string.Empty);
            if (comment == null)
            {
                return;
            }
            Bundle.Comment = comment;
            RaisePropertyChanged(() => Description);
            _notificationsManager.Publish(new ToolBundlesListUpdateMessage(this));
        }

        /// <summary>
        /// CheckedChanged fires first so the group summary is current before any dialog. For
        /// free-text bundles, checking starts the comment dialog without awaiting it, and
        /// unchecking wipes the comment.
        /// </summary>
        private void OnCheckedChanged()
        {
            CheckedChanged?.Invoke(this, System.EventArgs.Empty);
            RaisePropertyChanged(() => IsDescriptionClickable);
            if (!Bundle.CanHaveFreeText)
            {
                return;
            }
            if (IsChecked)
            {
                ToolBundleClick();
            }
            else
            {
                Bundle.Comment = string.Empty;
                RaisePropertyChanged(() => Description);
            }
        }

        public event System.EventHandler CheckedChanged;
    }
}
