/*
 * Unmount-wizard tool-bundle step. It receives a bare job address, takes the unit from it, and
 * passes the job and the chosen bundles to the ready-to-complete step.
 */
using System;
using System.Collections.Generic;
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using InstallApp.CoreNew.ViewModels.Wizard.UnmountWizard;

namespace InstallApp.CoreNew.ViewModels.Wizard.UnmountWizard
{
    public class AdditionalToolsUnmountWizardViewModel : AdditionalToolsWizardViewModel
    {
        public AdditionalToolsUnmountWizardViewModel(ILogService logService, IDialogManager dialogManager, 
            IToolBundlesService toolBundlesService, INotificationsManager notificationsManager) : 
            base(logService, dialogManager, toolBundlesService, notificationsManager)
        {
        } 

        #region Json parameters

        /// <summary>
        /// Init deserializes the navigation JSON as a plain job address, matching what the unmount
        /// wizard sends.
        /// </summary>
        protected override Type ParameterType => typeof(InstallJobAddress);

        #endregion

        protected override void OnNavigatedToAsync(object parameter)
        {
            if (parameter == null)
                return;
            
            JobAddress = parameter as InstallJobAddress;
            // The unit comes from the job's address and is null if the address or its unit is
            // missing.
            Unit = JobAddress?.Address?.Unit;
            base.OnNavigatedToAsync(parameter);
        }


        #region Actions


        protected override void Next()
        {
            // Typed explicitly as IEnumerable<ToolBundle> so the tuple matches the receiving
            // step's ParameterType exactly.
            NavigateTo<ReadyToCompleteUnmountWizardViewModel>(Tuple.Create<InstallJobAddress, IEnumerable<ToolBundle>>(JobAddress,
                SelectedToolBundles));
        }

        #endregion

    }

}
