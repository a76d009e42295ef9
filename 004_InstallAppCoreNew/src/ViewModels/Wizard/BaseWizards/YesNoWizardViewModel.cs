/*
 * Base for a wizard step with Yes and No buttons whose navigation parameter is the job address.
 * Both commands are created on first read and forward to the abstract Yes and NoAsync methods that
 * derived steps implement.
 */
using System;
using InstallApp.CoreNew.Services;
using GalsaNix.Services.Logs;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public abstract class YesNoWizardViewModel : BaseWizardViewModel
    {
        private CoreCommand _yesCommand;
        private CoreCommand _noCommand;

        protected YesNoWizardViewModel(ILogService logService, IDialogManager dialogManager)
            : base(logService, dialogManager)
        {
        }

        public CoreCommand YesCommand
        {
            get
            {
                return _yesCommand
                       ?? (_yesCommand
                           = new CoreCommand(Yes));
            }
        }

        public CoreCommand NoCommand
        {
            get
            {
                return _noCommand
                       ?? (_noCommand
                           = new CoreCommand(NoAsync));
            }
        }

        protected override Type ParameterType
        {
            get
            {
                return typeof(InstallJobAddress);
            }
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);

            // The as cast leaves JobAddress null when the parameter is not an InstallJobAddress.
            JobAddress = parameter as InstallJobAddress;
        }

        protected abstract void Yes();

        protected abstract void NoAsync();
    }
}
