/*
 * Lists units found by the discovery service for the test lock screen and adds each address only
 * once. It then opens the test lock dashboard for the unit the user picks.
 */
using System;
using System.Linq;
using System.Resources;
using GalsaNix.Services.Logs;
using GalsaNix.Services.UiThread;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.TestLock
{
public class TestLockListViewModel : BaseUnitsListViewModel
{   
    public TestLockListViewModel(ILogService logService, IDialogManager dialogManager, IUiThreadProvider uiThreadProvider, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService) : base(logService, dialogManager, uiThreadProvider, talvatroUnitDiscoveryService)
    {
    }

    public override string Title => Strings.TestLock.Title;
    protected override ResourceManager ResourceManager => Strings.TestLock.ResourceManager;
    
    protected override void OnUnitDiscovered(DiscoveredUnit unit)
    {
       lock (LockObject)
       {
          // The check and the add run under LockObject, so overlapping discovery callbacks cannot
          // add the same address twice. A match compares each stored long address with the
          // discovered one.
          if(Units.All(unitViewModel => unitViewModel.LongBluetoothAddress != unit.BluetoothAddress))
          {
                Units.Add(new UnitItemViewModel(unit.BluetoothAddress));
          }
       }
    }
    
    protected override void SelectUnit(UnitItemViewModel unitItemViewModel)
    {
        // The dashboard receives the address as the first tuple item and null as the second.
        NavigateTo<TestLockDashboardViewModel>(Tuple.Create(unitItemViewModel.BluetoothAddress, (string)null));
    }
}
}
