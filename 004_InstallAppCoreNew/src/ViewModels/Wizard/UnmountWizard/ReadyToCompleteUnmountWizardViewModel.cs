/*
 * Final unmount step. It unpacks the job address and tool bundles from the two-item tuple sent by
 * earlier steps and derives the unit from the job address.
 */
using System;
using System.Collections.Generic;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;

namespace InstallApp.CoreNew.ViewModels.Wizard.UnmountWizard
{
    public class ReadyToCompleteUnmountWizardViewModel : ReadyToCompleteWizardViewModel
    {
        public ReadyToCompleteUnmountWizardViewModel(ILogService logService, IDialogManager dialogManager, 
            IJobsService jobsService, IToolBundlesService toolBundlesService, IDoorPropertiesService doorPropertiesService) 
            : base(logService, dialogManager, jobsService, toolBundlesService, doorPropertiesService)
        {
        }

        #region Json parameters

        protected override Type ParameterType => typeof(Tuple<InstallJobAddress, IEnumerable<ToolBundle>>);

        #endregion

        protected override void OnNavigatedToAsync(object parameter)
        {
            // The base runs first, with the whole tuple, before this class fills its fields; a
            // null parameter stops only this class's unpacking.
            base.OnNavigatedToAsync(parameter);
            if (parameter == null)
                return;
            
            JobAddress = (parameter as Tuple<InstallJobAddress, IEnumerable<ToolBundle>>)?.Item1;
            // ToolBundles is null when the wizard skipped the tool step. A parameter of another
            // type makes both values null through the as casts.
            ToolBundles = (parameter as Tuple<InstallJobAddress, IEnumerable<ToolBundle>>)?.Item2;
            Unit = JobAddress?.Address?.Unit;
        }
    }
}
