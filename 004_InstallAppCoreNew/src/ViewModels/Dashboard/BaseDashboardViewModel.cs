/*
 * Keeps a list of dashboard entries and disables every entry while any of them is busy. A subclass
 * fills DashboardCommands in CreateDashboardCommands during OnStarting, and then each entry's
 * enabled check is tied to IsAnyCommandExecuting. While the screen is shown, each entry's
 * IsBusyChanged event goes to one handler, which refreshes every entry's enabled state and
 * announces the busy flag. Hiding the screen detaches that handler and cancels loading on all
 * entries. Selecting an item runs that entry's inner Command.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using InstallApp.CoreNew.ViewModels.DahboardCommands;
using InstallApp.CoreNew.Services;
using GalsaNix.Services.Logs;

namespace InstallApp.CoreNew.ViewModels.Dashboard
{
    public abstract class BaseDashboardViewModel : BaseFullScreenViewModel
    {
        private CoreCommand<DashboardCommand> _dashboardItemSelectedCommand;

        public ObservableCollection<DashboardCommand> DashboardCommands { get; } = new ObservableCollection<DashboardCommand>();

        protected BaseDashboardViewModel(ILogService logService, IDialogManager dialogManager)
            : base(logService, dialogManager)
        {
        }

        /// <summary>
        /// True while at least one entry reports IsBusy, and false for an empty list; it is
        /// evaluated on every read.
        /// </summary>
        public bool IsAnyCommandExecuting => DashboardCommands.Any(command => command.IsBusy);

        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public CoreCommand<DashboardCommand> DashboardItemSelectedCommand => _dashboardItemSelectedCommand ?? (_dashboardItemSelectedCommand = new CoreCommand<DashboardCommand>(DashboardItemSelected));

        protected abstract void CreateDashboardCommands();

        /// <summary>
        /// Must run after the list is filled, because only entries already in the list get the
        /// enabled check. The lambda reads IsAnyCommandExecuting at call time, so a busy entry
        /// disables itself too.
        /// </summary>
        protected void OnDashboardCommandsCreated()
        {
            foreach (var dashboardCommand in DashboardCommands)
                dashboardCommand.IsEnabledFunc = () => !IsAnyCommandExecuting;
        }

        /// <summary>
        /// Refreshes all entries, not just the sender, because each entry's enabled state depends
        /// on every other entry's busy flag.
        /// </summary>
        private void DashboardCommand_IsBusyChanged(object sender, EventArgs e)
        {
            foreach (var dashboardCommand in DashboardCommands)
                dashboardCommand.RaiseIsEnabledChanged();

            RaisePropertyChanged(() => IsAnyCommandExecuting);
        }

        public override void OnShownAsync()
        {
            base.OnShownAsync();
            // Subscribing on each show pairs with Unsubscribe in OnHidden, so repeated show/hide
            // cycles never attach the handler twice.
            Subscribe();
        }

        protected void Subscribe()
        {
            foreach (var command in DashboardCommands)
                command.IsBusyChanged += DashboardCommand_IsBusyChanged;
        }

        protected void Unsubscribe()
        {
            foreach (var command in DashboardCommands)
                command.IsBusyChanged -= DashboardCommand_IsBusyChanged;
        }

        public override void OnHidden()
        {
            // The handler is detached before cancelling, so any busy changes that cancelling
            // raises reach no handler here.
            Unsubscribe();
            foreach (var dashboardCommand in DashboardCommands)
                dashboardCommand.CancelLoading();
            base.OnHidden();
        }

        protected override void OnStarting()
        {
            base.OnStarting();
            // Building the list comes before wiring, since OnDashboardCommandsCreated only wires
            // entries already present.
            CreateDashboardCommands();
            OnDashboardCommandsCreated();
        }

        private void DashboardItemSelected(DashboardCommand command)
        {
            // An entry without a Command does nothing; the parameter passed is always null.
            command.Command?.Execute(null);
        }

        public override void CancelLoading()
        {
            base.CancelLoading();
            // Unlike OnHidden, this cancels only busy entries and leaves the handlers attached.
            foreach (var dashboardCommand in DashboardCommands.Where(command => command.IsBusy))
                dashboardCommand.CancelLoading();
        }
    }
}
