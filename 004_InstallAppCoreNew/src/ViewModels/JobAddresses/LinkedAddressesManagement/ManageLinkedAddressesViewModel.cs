/*
 * Shows and edits the links between the address of a job address and other addresses: parents,
 * children, utilities, utility-for and double doors. Navigation stores the job address id and
 * centres the screen on its address. Each time the screen is shown, the full relation tree is
 * loaded and the current address's relations are extracted from it. Setting CurrentViewModel
 * rebuilds the grouped list that the view binds to. OpenAddress moves the centre to another
 * address using the cached tree without reloading. Edit turns on a selection mode in which
 * addresses can be ticked. Delete sends the ticked ids grouped by relation type, then reloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.LinkedAddressesManagement;
using InstallApp.CoreNew.Strings;

namespace InstallApp.CoreNew.ViewModels.JobAddresses.LinkedAddressesManagement
{
    using Dashboard = InstallApp.CoreNew.Strings.Dashboard;

    public class ManageLinkedAddressesViewModel : BaseFullScreenViewModel
    {
        private readonly ILinkedAddressesManager _linkedAddressesManager;
        /// <summary>
        /// One group per relation type that has entries, rebuilt whenever CurrentViewModel is
        /// assigned.
        /// </summary>
        private IEnumerable<ManagedLinkedAddressGroupViewModel> _addressDetails;
        /// <summary>
        /// Relation tree from the last load; OpenAddress and Delete reuse it rather than fetching
        /// again.
        /// </summary>
        private AddressRelation[] _addressRelations;
        private LinkedAddressRelations _currentViewModel;
        private bool _isSelectingForDeleting;
        private int _jobAddressId;
        private CoreCommand _newLinkCommand;
        private CoreCommand _deleteCommand;
        private CoreCommand _editLinkCommand;
        private CoreCommand<ManagedLinkedAddressViewModel> _openAddressCommand;
        private string _text;

        public ManageLinkedAddressesViewModel(ILogService logService, IDialogManager dialogManager, ILinkedAddressesManager linkedAddressesManager) : base(logService, dialogManager)
        {
            _linkedAddressesManager = linkedAddressesManager;
        }

        protected override ResourceManager ResourceManager => ManageLinkedAddresses.ResourceManager;

        public override string Title => Dashboard.ManageLinkedAddresses;

        protected override Type ParameterType => typeof (InstallJobAddress);

        public IEnumerable<ManagedLinkedAddressGroupViewModel> AddressDetails
        {
            get { return _addressDetails; }
            set
            {
                _addressDetails = value;
                RaisePropertyChanged();
            }
        }

        public LinkedAddressRelations CurrentViewModel
        {
            get { return _currentViewModel; }
            // Every assignment replaces AddressDetails with a new array, empty when the value is
            // null or has no relations. Later code therefore never sees AddressDetails stale or
            // unset once this has run.
            set
            {
                _currentViewModel = value;
                RaisePropertyChanged();
                var relationsViewModel = new List<ManagedLinkedAddressGroupViewModel>();
                if (_currentViewModel != null)
                {
                    // The group tag is the current address's role in that group, and the group
                    // title describes its members. Parents are tagged Child and titled
                    // ParentsRelationType, children are tagged Parent and titled
                    // ChildrenRelationType, and the two utility groups follow the same pattern.
                    // Each tag is added at most once, which Delete's dictionary depends on.
                    if (_currentViewModel.HasParents)
                    {
                        relationsViewModel.Add(new ManagedLinkedAddressGroupViewModel(UIAddressRelationType.Child, _currentViewModel.Parents.Select(parent => new ManagedLinkedAddressViewModel(parent)).ToArray()));
                    }
                    if (_currentViewModel.HasChildren)
                    {
                        relationsViewModel.Add(new ManagedLinkedAddressGroupViewModel(UIAddressRelationType.Parent, _currentViewModel.Children.Select(parent => new ManagedLinkedAddressViewModel(parent)).ToArray()));
                    }
                    if (_currentViewModel.HasUtilies)
                    {
                        relationsViewModel.Add(new ManagedLinkedAddressGroupViewModel(UIAddressRelationType.ParentForUtility, _currentViewModel.MyUtilies.Select(parent => new ManagedLinkedAddressViewModel(parent)).ToArray()));
                    }
                    if (_currentViewModel.HasImUtilityFor)
                    {
                        relationsViewModel.Add(new ManagedLinkedAddressGroupViewModel(UIAddressRelationType.Utility, _currentViewModel.ImUtilityFor.Select(parent => new ManagedLinkedAddressViewModel(parent)).ToArray()));
                    }
                    if (_currentViewModel.HasDoubleDoors)
                    {
                        relationsViewModel.Add(new ManagedLinkedAddressGroupViewModel(UIAddressRelationType.DoubleDoor, _currentViewModel.DoubleDoors.Select(parent => new ManagedLinkedAddressViewModel(parent)).ToArray()));
                    }
                }
                AddressDetails = relationsViewModel.ToArray();

                // Rebuilt items start with CanBeDeleted false, so this notification makes bindings
                // re-read the selection mode against the new list.
                RaisePropertyChanged(() => IsSelectingForDeleting);
            }
        }

        public CoreCommand CreateNewLinkCommand => _newLinkCommand ?? (_newLinkCommand = new CoreCommand(CreateNewLink));

        public CoreCommand EditLinkCommand => _editLinkCommand ?? (_editLinkCommand = new CoreCommand(Edit));

        public CoreCommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new CoreCommand(Delete));

        public bool IsSelectingForDeleting
        {
            get { return _isSelectingForDeleting; }
            set
            {
                _isSelectingForDeleting = value;
                RaisePropertyChanged();
                // Groups are collections of items, so SelectMany reaches every address on screen.
                // Switching the mode off also unticks each item through CanBeDeleted. This
                // requires AddressDetails to be non-null.
                foreach (var addressViewModel in AddressDetails.SelectMany(addressGroup => addressGroup))
                {
                    addressViewModel.CanBeDeleted = value;
                }
            }
        }

        public CoreCommand<ManagedLinkedAddressViewModel> OpenAddressCommand => _openAddressCommand ?? (_openAddressCommand = new CoreCommand<ManagedLinkedAddressViewModel>(OpenAddress));

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged();
            }
        }

        private async void Delete()
        {
            // Builds a map from relation type to the ids ticked in that group, keeping only groups
            // with at least one tick. For example, a Parent group with A ticked (id 5) and B
            // unticked, plus a DoubleDoor group with C ticked (id 9), gives {Parent: [5],
            // DoubleDoor: [9]}.
            var relations = AddressDetails.Where(addressGroup => addressGroup.Any(addess => addess.CheckedToBeDeleted)).ToDictionary(addressGroup => addressGroup.RelationType, addressGroup => addressGroup.Where(addressViewModel => addressViewModel.CheckedToBeDeleted).Select(addressViewModel => addressViewModel.Address.Id).ToArray());
            if (!relations.Any())
            {
                return;
            }
            // The relation tree from the last load is passed along with the ids. Selection mode is
            // left and the tree is reloaded, so the list reflects the server state after deletion.
            await LoadAsync(async cancellationToken =>
            {
                await _linkedAddressesManager.DeleteRelationsAsync(_jobAddressId, CurrentViewModel.CurrentAddress.Id, relations, _addressRelations, cancellationToken);
                IsSelectingForDeleting = false;
                await LoadRelations(cancellationToken);
            });
        }
        private void CreateNewLink()
        {
            // Passes the job address id and the address currently in the centre, which may differ
            // from the job's own address after OpenAddress.
            NavigateTo<AddLinkedAddressViewModel>(Tuple.Create(_jobAddressId, CurrentViewModel.CurrentAddress));
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            var jobAddress = parameter as InstallJobAddress;
            // A parameter of another type leaves the id unset and CurrentViewModel unassigned.
            if (jobAddress == null)
            {
                return;
            }
            _jobAddressId = jobAddress.Id;
            // Only the centre address is known at this point. The relations arrive when
            // OnShownAsync loads them.
            CurrentViewModel = new LinkedAddressRelations
            {
                CurrentAddress = jobAddress.Address
            };
        }

        public override async void OnShownAsync()
        {
            base.OnShownAsync();
            await LoadAsync(LoadRelations);
        }

        private async Task LoadRelations(CancellationToken cancellationToken)
        {
            // Leaves selection mode first so that no ticks survive into the reloaded list.
            IsSelectingForDeleting = false;
            try
            {
                Text = string.Empty;
                AddressDetails = new ManagedLinkedAddressGroupViewModel[0];
                // Keeps the centre address but clears its relations, so the screen shows an empty
                // list while loading.
                CurrentViewModel = new LinkedAddressRelations
                {
                    CurrentAddress = CurrentViewModel.CurrentAddress
                };
                _addressRelations = await _linkedAddressesManager.LoadRelationTreeAsync(_jobAddressId, CurrentViewModel.CurrentAddress.Id, cancellationToken);
                // Extracting again from the new tree replaces the placeholder and rebuilds
                // AddressDetails. The check that follows therefore sees the real groups.
                CurrentViewModel = _linkedAddressesManager.ExtractRelationsForAddress(CurrentViewModel.CurrentAddress, _addressRelations);
                if (!AddressDetails.Any())
                {
                    Text = ManageLinkedAddresses.NoRelations;
                }
            }
            catch
            {
                Text = ManageLinkedAddresses.FailedToLoad;
                // The message is set before rethrowing so the screen explains the failure while
                // LoadAsync receives the exception.
                throw;
            }
        }
        private void OpenAddress(ManagedLinkedAddressViewModel addressViewModel)
        {
            // Re-centres on the tapped address using the cached tree, with no network call; the
            // job address id is unchanged.
            CurrentViewModel = _linkedAddressesManager.ExtractRelationsForAddress(addressViewModel.Address, _addressRelations);
        }
        private void Edit()
        {
            // With no groups there is nothing to tick, so selection mode is not entered.
            if (AddressDetails.Any())
            {
                IsSelectingForDeleting = true;
            }
        }

        public override bool OnBackPressed()
        {
            // While selecting, Back only leaves selection mode and returns true so that the screen
            // stays open.
            if (IsSelectingForDeleting)
            {
                IsSelectingForDeleting = false;
                return true;
            }
            return base.OnBackPressed();
        }

        /// <summary>
        /// One address row; it carries the tick state that Delete reads.
        /// </summary>
        public class ManagedLinkedAddressViewModel : BaseBaseViewModel
        {
            private bool _canBeDeleted;
            private bool _checkedToBeDeleted;

            public ManagedLinkedAddressViewModel(Address address)
            {
                Address = address;
            }

            public Address Address { get; }

            public string AddressName => ToString();

            public bool CanBeDeleted
            {
                get { return _canBeDeleted; }
                set
                {
                    _canBeDeleted = value;
                    RaisePropertyChanged();
                    // Losing deletability always clears the tick, so a hidden checkbox can never
                    // keep an address marked for deletion.
                    if (!_canBeDeleted)
                    {
                        CheckedToBeDeleted = false;
                    }
                }
            }

            public bool CheckedToBeDeleted
            {
                get { return _checkedToBeDeleted; }
                set
                {
                    _checkedToBeDeleted = value;
                    RaisePropertyChanged();
                }
            }

            public override string ToString()
            {
                // The row label is this text, with a fixed fallback when there is no address.
                return Address == null ? "Nothing" : Address.ShortName;
            }
        }

        /// <summary>
        /// A titled list of address rows for one relation type; Title is chosen from the resources
        /// by the tag.
        /// </summary>
        public class ManagedLinkedAddressGroupViewModel : ObservableCollection<ManagedLinkedAddressViewModel>
        {
            public ManagedLinkedAddressGroupViewModel(UIAddressRelationType relationType, IEnumerable<ManagedLinkedAddressViewModel> collection) : base(collection)
            {
                RelationType = relationType;
                // A tag not listed here leaves Title null.
                switch (RelationType)
                {
                    case UIAddressRelationType.Parent:
                        Title = ManageLinkedAddresses.ChildrenRelationType;
                        break;
                    case UIAddressRelationType.Child:
                        Title = ManageLinkedAddresses.ParentsRelationType;
                        break;
                    case UIAddressRelationType.Utility:
                        Title = ManageLinkedAddresses.UtilitiesForRelationType;
                        break;
                    case UIAddressRelationType.ParentForUtility:
                        Title = ManageLinkedAddresses.UtilitiesRelationType;
                        break;
                        case UIAddressRelationType.DoubleDoor:
                            Title = ManageLinkedAddresses.DoubleDoorsRelationType;
                            break;
                }
            }

            public string Title { get; }

            public UIAddressRelationType RelationType { get; }

            public override string ToString()
            {
                return Title;
            }
        }
    }
}
