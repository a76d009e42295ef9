/*
 * Final mount-wizard step. It declares a five-part tuple as its parameter type. On navigation it
 * copies the address, unit, battery voltage, door properties mask and tool bundles from that tuple
 * into inherited properties.
 */
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using System;
using System.Collections.Generic;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    public class ReadyToCompleteMountWizardViewModel : ReadyToCompleteWizardViewModel
    {
        public ReadyToCompleteMountWizardViewModel(ILogService logService, IDialogManager dialogManager, IJobsService jobsService, IToolBundlesService toolBundlesService, IDoorPropertiesService doorPropertiesService) : base(logService, dialogManager, jobsService, toolBundlesService, doorPropertiesService) { }

        protected override Type ParameterType { get { return typeof(Tuple<InstallJobAddress, Unit, int, long?, IEnumerable<ToolBundle>>); } }
        protected override void OnNavigatedToAsync(object parameter)
        {
            // The base handler runs before these properties are assigned. A null parameter returns
            // early and leaves them unchanged.
            base.OnNavigatedToAsync(parameter);
            if (parameter == null)
            {
                return;
            }

            // A direct cast is used here, so a parameter of any other type throws
            // InvalidCastException. Callers that have no bundles cast their null to
            // IEnumerable<ToolBundle> so that Tuple.Create produces exactly this tuple type.
            JobAddress = ((Tuple<InstallJobAddress, Unit, int, long?, IEnumerable<ToolBundle>>)parameter).Item1;
            Unit = ((Tuple<InstallJobAddress, Unit, int, long?, IEnumerable<ToolBundle>>)parameter).Item2;
            BatteryVoltage = ((Tuple<InstallJobAddress, Unit, int, long?, IEnumerable<ToolBundle>>)parameter).Item3;
            DoorPropertiesMask = ((Tuple<InstallJobAddress, Unit, int, long?, IEnumerable<ToolBundle>>)parameter).Item4;
            ToolBundles = ((Tuple<InstallJobAddress, Unit, int, long?, IEnumerable<ToolBundle>>)parameter).Item5;
        }
    }
}
