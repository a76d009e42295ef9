/*
 * Base for a wizard step built around a single action button. Subclasses supply the screen title
 * and the action itself, and set the button's label and name through protected setters that notify
 * the view.
 */
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public abstract class OneButtonWizardViewModel : BaseWizardViewModel
    {
        private string _actionLabel;
        private string _actionName;
        private bool _canPerformAction;
        private CoreCommand _performActionCommand;

        protected OneButtonWizardViewModel(ILogService logService, IDialogManager dialogManager)
            : base(logService, dialogManager)
        {
        }
        public abstract string ScreenTitle { get; }

        protected abstract void PerformAction();

        /// <summary>
        /// Publicly settable and only announced to the view; PerformActionCommand is created
        /// without a can-execute check, so this flag does not gate the command.
        /// </summary>
        public bool CanPerformAction
        {
            get { return _canPerformAction; }
            set
            {
                _canPerformAction = value;
                RaisePropertyChanged(nameof(CanPerformAction));
            }
        }

        public string ActionLabel
        {
            get { return _actionLabel; }
            protected set
            {
                _actionLabel = value;
                RaisePropertyChanged(nameof(ActionLabel));
            }
        }

        /// <summary>
        /// Created once on first access and reused, invoking the subclass's PerformAction each
        /// time.
        /// </summary>
        public CoreCommand PerformActionCommand
            => _performActionCommand ?? (_performActionCommand = new CoreCommand(PerformAction));

        public string ActionName
        {
            get { return _actionName; }
            protected set
            {
                _actionName = value;
                RaisePropertyChanged(nameof(ActionName));
            }
        }
    }
}
