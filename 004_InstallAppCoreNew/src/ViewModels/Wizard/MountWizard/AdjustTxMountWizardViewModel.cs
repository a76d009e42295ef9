using System;
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using InstallApp.CoreNew.ViewModels.Wizard.MountWizard;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    /// <summary>
    /// Mount TX-adjust step that always continues to the special door instructions.
    /// </summary>
    public class AdjustTxMountWizardViewModel : AdjustTxWizardViewModel
    {
        public AdjustTxMountWizardViewModel(ILogService logService, IDialogManager dialogManager, INotificationsManager messenger, 
            IToolBundlesService toolBundlesService) : base(logService, dialogManager, messenger, toolBundlesService)
        {
        }

        #region Actions

        protected override void Next()
        {
            // Sends job, unit, battery voltage and BT mode; later steps receive neither tool
            // bundles nor the door mask from here.
            NavigateTo<SpecialDoorInstructionsMountWizardViewModel>(Tuple.Create(JobAddress, Unit, BatteryVoltage, BtMode));
        }

        #endregion

    }
}
