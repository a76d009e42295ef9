/*
 * Mount-wizard unit picker that hands the chosen unit to the read-unit-data step. Both entry
 * points send the same four-item tuple of job address, unit, QR code and manufacturer data. Each
 * fills the half it knows and leaves the other half null.
 */
using System;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services.Context;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.QR;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using InstallApp.CoreNew.ViewModels.Wizard.MountWizard;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    public class AvailableUnitsMountWizardViewModel : AvailableUnitsWizardViewModel
    {
        private readonly IDoorPropertiesService _doorPropertiesService;

        public AvailableUnitsMountWizardViewModel(ILogService logService, IDialogManager dialogManager, IAppContext appContext,
            IUnitsManager unitsManager, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService, 
            IQRScanner qrScanner, IDoorPropertiesService doorPropertiesService) :
            base(logService, dialogManager, appContext, unitsManager, talvatroUnitDiscoveryService, qrScanner)
        {
            _doorPropertiesService = doorPropertiesService;
        }

        protected override void SelectUnit(Unit unit, byte[] manufacturerData)
        {
            // A picked unit travels with its manufacturer data, and the QR slot is null.
            NavigateTo<ReadUnitDataMountWizardViewModel>(Tuple.Create(JobAddress, unit, (string)null, manufacturerData));
        }

        protected override void QrScanned(string qrCode)
        {
            // A scanned code travels alone; the unit and manufacturer data slots stay null.
            NavigateTo<ReadUnitDataMountWizardViewModel>(Tuple.Create(JobAddress, (Unit)null, qrCode, (byte[])null));
        }
    }
}
