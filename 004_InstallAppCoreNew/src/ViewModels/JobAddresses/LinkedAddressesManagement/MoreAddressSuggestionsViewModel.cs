/*
 * Lets the user search for addresses by typing a query, choose an autocomplete option, tick
 * addresses from its results and send them back. Query changes are debounced: each keystroke
 * restarts a one-second wait, and only the query still current after the wait is sent. Picking an
 * autocomplete cancels any pending wait and loads the matching addresses as candidates. Done
 * broadcasts the ticked candidates' addresses in an AddressesMessage and leaves the screen. Text
 * carries the status shown to the user: empty, no suggestions, or failed to load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.LinkedAddressesManagement;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.Messages;

namespace InstallApp.CoreNew.ViewModels.JobAddresses.LinkedAddressesManagement
{
    public class MoreAddressSuggestionsViewModel : BaseFullScreenViewModel
    {
        private readonly ILinkedAddressesManager _linkedAddressesManager;
        private IEnumerable<AddLinkedAddressViewModel.SuggestedAddressViewModel> _candidates;
        /// <summary>
        /// Cancels the pending debounce wait; replaced by each new query and cancelled by a
        /// selection.
        /// </summary>
        private CancellationTokenSource _delayCts;
        private CoreCommand _doneCommand;
        /// <summary>
        /// Query whose autocompletes are currently shown, so that waiting on an unchanged query
        /// skips the fetch.
        /// </summary>
        private string _lastDislayedQuery;
        private string _query = string.Empty;
        private IEnumerable<AutocompleteViewModel> _autocompletes = new AutocompleteViewModel[0];
        private AutocompleteViewModel _selectedOption;
        private string _text;

        public MoreAddressSuggestionsViewModel(ILogService logService, IDialogManager dialogManager, ILinkedAddressesManager linkedAddressesManager) : base(logService, dialogManager)
        {
            _linkedAddressesManager = linkedAddressesManager;
        }

        protected override ResourceManager ResourceManager => AddLinkedAddress.ResourceManager;

        public override string Title => AddLinkedAddress.MoreAddresses;

        /// <summary>
        /// Expected parameter is the address name followed by the link type.
        /// </summary>
        protected override Type ParameterType => typeof (Tuple<string, string>);

        public string AddressName { get; private set; }

        public string LinkType { get; private set; }

        public CoreCommand DoneCommand => _doneCommand ?? (_doneCommand = new CoreCommand(Done));

        public string Query
        {
            get { return _query; }
            set
            {
                // Setting the same text again neither notifies nor restarts the debounce.
                if (_query.Equals(value)) return;
                _query = value;
                RaisePropertyChanged();
                AskForSuggestionsAfterDelay();
            }
        }

        public IEnumerable<AutocompleteViewModel> Autocompletes
        {
            get { return _autocompletes; }
            set
            {
                _autocompletes = value;
                RaisePropertyChanged();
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

        public IEnumerable<AddLinkedAddressViewModel.SuggestedAddressViewModel> Candidates
        {
            get { return _candidates; }
            set
            {
                _candidates = value;
                RaisePropertyChanged();
            }
        }

        public AutocompleteViewModel SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                _selectedOption = value;
                RaisePropertyChanged();
                // Choosing an option immediately starts loading its addresses.
                SelectSuggestion(value);
            }
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            // A null parameter leaves AddressName and LinkType null.
            if (parameter == null) return;
            AddressName = ((Tuple<string, string>) parameter).Item1;
            LinkType = ((Tuple<string, string>)parameter).Item2;
        }

        private void Done()
        {
            // This checks only that the candidate list is non-empty. With candidates but none
            // ticked, an empty address array is still sent and the screen closes.
            if (Candidates != null && Candidates.GetEnumerator().MoveNext())
            {
                SendMessage(new AddressesMessage(this, Candidates.Where(candidate => candidate.IsSelected).Select(candidate => candidate.Address).ToArray()));
                NavigateFrom(this);
            }
            else
            {
                DialogManager.ShowOkMessage(AddLinkedAddress.AddressShouldNotBeEmpty);
            }
        }

        private async void AskForSuggestionsAfterDelay()
        {
            // Cancelling the previous wait makes its call end in the OperationCanceledException
            // catch. For example, typing "ab" and then "abc" within a second fetches only for
            // "abc", one second after the last keystroke.
            _delayCts?.Cancel();
            _delayCts = new CancellationTokenSource();
            Text = string.Empty;
            try
            {
                // Old candidates are cleared at once, because a changed query invalidates them.
                Candidates = new AddLinkedAddressViewModel.SuggestedAddressViewModel[0];
                await Task.Delay(1000, _delayCts.Token);
                // The query matches what is already displayed, so only a change notification is
                // raised and no request is made.
                if (Query.Equals(_lastDislayedQuery))
                {
                    RaisePropertyChanged(() => Autocompletes);
                }
                else
                {
                    Autocompletes = new AutocompleteViewModel[0];
                    await LoadAsync(async cancellationToken =>
                    {
                        try
                        {
                            // The query is captured before awaiting; if the user has typed since
                            // then, the result is dropped as stale.
                            var query = Query;
                            if (!string.IsNullOrEmpty(query))
                            {
                                var autocompletes = await _linkedAddressesManager.GetAutocompletesAsync(query, cancellationToken);
                                if (!query.Equals(Query)) return;
                                Autocompletes = autocompletes.Select(autocomplete => new AutocompleteViewModel(autocomplete)).ToArray();
                            }
                            // An empty query is recorded too, so waiting on it again later makes
                            // no request.
                            _lastDislayedQuery = query;
                        }
                        catch (Exception)
                        {
                            Text = AddLinkedAddress.FailedToLoad;
                            throw;
                        }
                    });
                }
            }
            catch (OperationCanceledException)
            {
            }
            // Runs after every outcome, including a swallowed cancellation. If nothing is shown
            // and no other message has been set, "no suggestions" is displayed.
            if (!Autocompletes.Any() && string.IsNullOrEmpty(Text))
            {
                Text = AddLinkedAddress.NoSuggestions;
            }
        }

        private async void SelectSuggestion(AutocompleteViewModel autocomplete)
        {
            // Stops a pending debounce so that it cannot replace the status or list after the
            // selection.
            _delayCts?.Cancel();
            Text = string.Empty;
            await LoadAsync(async cancellationToken =>
            {
                try
                {
                    var addresses = await _linkedAddressesManager.GetAddressesByAutocompleteAsync(autocomplete.Autocomplete.Id, cancellationToken);
                    // Replaces any earlier candidates with the addresses for this autocomplete; an
                    // empty result shows "no suggestions".
                    Candidates = addresses.Select(address => new AddLinkedAddressViewModel.SuggestedAddressViewModel(address)).ToList();
                    if (!Candidates.Any())
                    {
                        Text = AddLinkedAddress.NoSuggestions;
                    }
                }
                catch (Exception e)
                {
                    LogService.LogException("asd", e);
                    // The exception is logged and the failure message is shown before rethrowing
                    // to LoadAsync.
                    Text = AddLinkedAddress.FailedToLoad;
                    throw;
                }
            });
        }

        /// <summary>
        /// Wraps an autocomplete entry; its description serves as the display text through
        /// ToString.
        /// </summary>
        public class AutocompleteViewModel
        {
            public AutocompleteViewModel(Autocomplete autocomplete)
            {
                Autocomplete = autocomplete;
            }

            public Autocomplete Autocomplete { get; }

            public override string ToString()
            {
                return Autocomplete.Description;
            }
        }
    }
}
