/*
 * A screen model for choosing addresses to link to a current address under a chosen relation type.
 * Navigation supplies a job address id and the current address. Starting selects the first
 * relation type, and that selection loads suggestions from the linked-addresses manager into
 * Candidates. Addresses arriving in an AddressesMessage are appended to the list as already-ticked
 * candidates. Each candidate's PropertyChanged is hooked so that SelectedAddressesCount refreshes.
 * Done checks the selected candidates and creates the relations only if every check passes;
 * otherwise it flags the candidates that failed.
 */
namespace InstallApp.CoreNew.ViewModels.JobAddresses.LinkedAddressesManagement
{
    using GalsaNix.Services.Logs;
    using GalsaNix.Services.Models;
    using Helpers;
    using MvvmCross.Plugins.Messenger;
    using Services;
    using Services.LinkedAddressesManagement;
    using Services.Messenger;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Messages;

    public class AddLinkedAddressViewModel : BaseFullScreenViewModel
    {
        /// <summary>
        /// Wraps one suggested Address with a selection flag and an error flag for display in the
        /// list.
        /// </summary>
        public class SuggestedAddressViewModel : BaseBaseViewModel
        {
            private bool _isSelected;
            private bool _isWrong;

            public SuggestedAddressViewModel(Address address)
            {
                Address = address;
            }

            public Address Address { get; set; }

            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    _isSelected = value;
                    RaisePropertyChanged(() => IsSelected);

                    // Unticking a candidate also clears its error flag, so a candidate that Done
                    // marked as wrong stops showing as wrong once it is deselected.
                    if (!_isSelected)
                    {
                        IsWrong = false;
                    }
                }
            }

            public bool IsWrong
            {
                get { return _isWrong; }
                set
                {
                    _isWrong = value;
                    RaisePropertyChanged(() => IsWrong);
                }
            }
        }

        private readonly object _addressesToken;
        private readonly ILinkedAddressesManager _linkedAddressesManager;
        private Address _currentAddress;
        private ObservableCollection<SuggestedAddressViewModel> _candidates =
            new ObservableCollection<SuggestedAddressViewModel>();
        private CoreCommand _doneCommand;
        private int _jobAddressId;
        private CoreCommand _moreAddressesCommand;
        private string _relationTypeName = string.Empty;
        private string _text;

        /// <summary>
        /// Holds the display names of every enum value in declaration order. Index 0 is the default
        /// that OnStarting picks, and RelationType maps a name back to its value through the same
        /// GetDisplayName.
        /// </summary>
        public string[] RelationTypes { get; } = Enum.GetValues(typeof(UIAddressRelationType))
            .Cast<UIAddressRelationType>()
            .Select(relationType => relationType.GetDisplayName()).ToArray();

        public AddLinkedAddressViewModel(
            ILogService logService,
            IDialogManager dialogManager,
            ILinkedAddressesManager linkedAddressesManager, INotificationsManager notificationsManager)
            : base(logService, dialogManager)
        {
            _linkedAddressesManager = linkedAddressesManager;
            _addressesToken = notificationsManager.Subscribe<AddressesMessage>(OnAddressesMessageReceived);
        }

        protected override Type ParameterType => typeof(Tuple<int, Address>);

        protected override System.Resources.ResourceManager ResourceManager => Strings.AddLinkedAddress.ResourceManager;

        public override string Title => Strings.AddLinkedAddress.Title;

        public Address CurrentAddress
        {
            get { return _currentAddress; }
            set
            {
                _currentAddress = value;
                RaisePropertyChanged(() => CurrentAddress);
            }
        }

        private UIAddressRelationType RelationType
        {
            get
            {
                // This is a reverse lookup by display name. First throws InvalidOperationException
                // if RelationTypeName matches no value's display name, so read this only after a
                // valid name has been set.
                return Enum.GetValues(typeof(UIAddressRelationType))
                    .Cast<UIAddressRelationType>()
                    .First(relationType => relationType.GetDisplayName().Equals(RelationTypeName));
            }
        }

        public string RelationTypeName
        {
            get { return _relationTypeName; }
            set
            {
                // Assigning the name that is already set does nothing, so rebinding the same value
                // does not reload. A different name reloads the candidates for the new relation
                // type.
                if (_relationTypeName != null && _relationTypeName.Equals(value))
                {
                    return;
                }

                _relationTypeName = value;
                RaisePropertyChanged(() => RelationTypeName);
                LoadCandidates();
            }
        }

        public ObservableCollection<SuggestedAddressViewModel> Candidates
        {
            get { return _candidates; }
            set
            {
                // Unsubscribing must run while _candidates still holds the old items. The handlers
                // then move to the new items, and the count is re-raised because the selection may
                // have changed.
                UnsubscribeForAddressSelection();
                _candidates = value;
                RaisePropertyChanged(() => Candidates);
                SubscribeForAddressSelection();
                RaisePropertyChanged(() => SelectedAddressesCount);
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

        public int SelectedAddressesCount
        {
            // Counts the ticked candidates. For example, three candidates with two ticked give 2,
            // and a null collection gives 0.
            get { return Candidates?.Count(candidate => candidate.IsSelected) ?? 0; }
        }

        public CoreCommand MoreAddressesCommand
        {
            get { return _moreAddressesCommand ?? (_moreAddressesCommand = new CoreCommand(MoreAddresses)); }
        }

        public CoreCommand DoneCommand
        {
            get { return _doneCommand ?? (_doneCommand = new CoreCommand(Done)); }
        }

        private void OnAddressesMessageReceived(AddressesMessage message)
        {
            var addresses = message?.Addresses;
            if (addresses == null)
            {
                return;
            }

            // The Select is lazy and runs inside the foreach. Incoming addresses are added to the
            // existing list rather than replacing it, and each one starts ticked.
            var newCandidates = addresses.Select(address => new SuggestedAddressViewModel(address)
            {
                IsSelected = true
            });
            foreach (var candidate in newCandidates)
            {
                Candidates.Add(candidate);
            }

            // Re-hooks every item, the new ones included. SubscribeForAddressSelection unhooks
            // first, so items that were already hooked are not hooked twice.
            SubscribeForAddressSelection();
            RaisePropertyChanged(() => SelectedAddressesCount);
            // Clears the message when any candidate exists and shows the no-suggestions text
            // otherwise.
            Text = Candidates.Any() ? string.Empty : Strings.AddLinkedAddress.NoSuggestions;
        }

        private void MoreAddresses()
        {
            // Passes the current address's short name and the chosen relation name as a tuple to
            // the extra-suggestions screen.
            NavigateTo<MoreAddressSuggestionsViewModel>(Tuple.Create(CurrentAddress.ShortName, RelationTypeName));
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);

            if (parameter == null)
            {
                return;
            }

            // The cast matches ParameterType. Item1 is the job address id, and Item2 is the
            // address that relations are created for.
            var param = (Tuple<int, Address>)parameter;
            _jobAddressId = param.Item1;
            CurrentAddress = param.Item2;
        }

        protected override void OnStarting()
        {
            base.OnStarting();
            // Setting the name through the property, not the field, starts the first
            // LoadCandidates, unless that name is already set.
            RelationTypeName = RelationTypes[0];
        }

        /// <summary>
        /// This async void wrapper lets the RelationTypeName setter start a load. LoadAsync
        /// supplies the cancellation token.
        /// </summary>
        private async void LoadCandidates()
        {
            await LoadAsync(LoadCandidatesAsync);
        }

        private async Task LoadCandidatesAsync(CancellationToken cancellationToken)
        {
            // Empties the list and the message before the request, so suggestions for the previous
            // relation type are not shown while the new ones load.
            Candidates = new ObservableCollection<SuggestedAddressViewModel>();
            Text = string.Empty;

            try
            {
                var advices = await _linkedAddressesManager.GetAdvicesToLinkAsync(
                    _jobAddressId, CurrentAddress.Id, RelationType, cancellationToken);
                Candidates = new ObservableCollection<SuggestedAddressViewModel>(
                    advices.Select(suggestion => new SuggestedAddressViewModel(suggestion)));
            }
            catch (Exception)
            {
                // Shows the failure message and rethrows so that LoadAsync sees the error. The
                // empty-list check below is skipped on this path.
                Text = Strings.AddLinkedAddress.FailedToLoad;
                throw;
            }

            if (!Candidates.Any())
            {
                Text = Strings.AddLinkedAddress.NoSuggestions;
            }
        }

        private void SubscribeForAddressSelection()
        {
            // Unhooking first keeps each handler attached once. Removing a handler that was never
            // attached is a no-op for .NET events.
            UnsubscribeForAddressSelection();
            foreach (var candidate in Candidates)
            {
                candidate.PropertyChanged += Candidate_PropertyChanged;
            }
        }

        private void UnsubscribeForAddressSelection()
        {
            foreach (var candidate in Candidates)
            {
                candidate.PropertyChanged -= Candidate_PropertyChanged;
            }
        }

        private void Candidate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(() => SelectedAddressesCount);
        }

        private async void Done()
        {
            // With nothing ticked, the command does nothing and makes no service call.
            if (SelectedAddressesCount == 0)
            {
                return;
            }

            await LoadAsync(async cancellationToken =>
            {
                var selectedCandidates = Candidates.Where(candidate => candidate.IsSelected).ToArray();
                var selectedCandidatesIds = selectedCandidates.Select(candidate => candidate.Address.Id).ToArray();
                // The else branch below indexes these results by each selected candidate's
                // position, so they are read as one flag per id, in the same order as
                // selectedCandidatesIds.
                var relations = await _linkedAddressesManager.CheckRelationAsync(_jobAddressId, CurrentAddress.Id,
                    selectedCandidatesIds, RelationType, cancellationToken).ConfigureAwait(false);
                // Relations are created only for the whole selection, never for part of it. For
                // example, ids [5, 8] with results [true, false] create nothing and mark the
                // candidate with id 8 as wrong.
                if (relations.All(relation => relation))
                {
                    await _linkedAddressesManager.CreateRelationsAsync(_jobAddressId, CurrentAddress.Id,
                        selectedCandidatesIds, RelationType, cancellationToken).ConfigureAwait(false);
                    NavigateFrom(this);
                }
                else
                {
                    foreach (var candidate in selectedCandidates.Where((candidate, i) => !relations[i]))
                    {
                        candidate.IsWrong = true;
                    }
                }
            });
        }
    }
}
