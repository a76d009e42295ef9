/*
 * Base class for dashboard buttons. Subclasses supply a label, an image name and DoCommand. The
 * base exposes a lazily created command that runs DoCommand only when the button is enabled and
 * not busy.
 */
using GalsaNix.Services.Logs;
using System;
using System.Linq.Expressions;
using System.Resources;
using System.Windows.Input;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    public abstract class DashboardCommand : BaseViewModel
    {
        private CoreCommand _command;

        protected DashboardCommand(ILogService logService, IDialogManager dialogManager) : base(logService, dialogManager)
        {
        }



        
        public abstract string Label { get; }

        public abstract string Image { get; }

        protected override ResourceManager ResourceManager { get; }


        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public virtual ICommand Command => _command ?? (_command = new CoreCommand(ExecuteCommand));

        public Func<bool> IsEnabledFunc { get; set; }

        /// <summary>
        /// Both the optional external predicate and the subclass rule must allow it. An unset
        /// predicate counts as true.
        /// </summary>
        public bool IsEnabled => (IsEnabledFunc == null || IsEnabledFunc()) && IsEnabledInternal;

        protected virtual bool IsEnabledInternal => true;

        private void ExecuteCommand()
        {
            // Checked again at execution time, because the UI may invoke the command without
            // re-querying IsEnabled.
            if (!IsEnabled || IsBusy)
                return;

            DoCommand();
        }

        /// <summary>
        /// Call this when anything behind IsEnabledFunc or IsEnabledInternal changes, so bound
        /// views re-read IsEnabled.
        /// </summary>
        public void RaiseIsEnabledChanged()
        {
            RaisePropertyChanged<bool>(() => IsEnabled);

        }

        protected abstract void DoCommand();
    }
}
