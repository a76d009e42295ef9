/*
 * Runs a test dashboard for one detached unit, reached by navigation with an address, a QR code
 * and a unit record. On arrival it loads the unit's key and fetches settings presets when the unit
 * has an id. It then scans for the unit through the discovery service and runs the open command on
 * its own if that command reports enabled. CreateDashboardCommands builds the command list and
 * gives each unit operation the loaded key and a shared busy check, so other commands are disabled
 * while a tracked command is working. Any failure other than cancellation in that sequence
 * switches the view to an error state.
 */
using System;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Context;
using GalsaNix.Services.Exceptions;
using GalsaNix.Services.Models;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.QR;
using InstallApp.CoreNew.ViewModels.DahboardCommands;

namespace InstallApp.CoreNew.ViewModels.TestLock
{
public class ManufacturerTestDashboardViewModel : BaseUnitDashboardViewModel
{
    private readonly IUnitsManager _unitsManager;
    /// <summary>
    /// Shown in the title. Besides a real address, it can hold one of the placeholder texts set by
    /// SetEmpty, SetUnknown or SetError.
    /// </summary>
    private string _bluetoothAddress;
    private DashboardCommand _openDashboardCommand;
    private DashboardCommand _lockDashboardCommand;
    private DashboardCommand _changeHwTypeDashboardCommand;
    private DashboardCommand _manageLedsDashboardCommand;
    private DashboardCommand _dfuUpdateDashboardCommand;
    private string _qrCode;
    private readonly IQRScanner _qrScanner;
    
    public ManufacturerTestDashboardViewModel(ILogService logService, 
       IDialogManager dialogManager, IUnitsManager unitsManager,
       IAppContext appContext, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService, IQRScanner qrScanner)
       : base(logService, dialogManager, talvatroUnitDiscoveryService, appContext)
    {
       _unitsManager = unitsManager;
       _qrScanner = qrScanner;
    }
   
    public Unit? Unit { get; set; }
    /// <summary>
    /// Only reaches the no-QR settings command through CreateDashboardCommands, which assigns
    /// whatever array this holds at the time of that call.
    /// </summary>
    public UnitSettingsPreset [] UnitSettingsPresets { get; set; }
    
    /// <summary>
    /// OnNavigatedToAsync reads the navigation parameter as (address, QR code, unit).
    /// </summary>
    protected override Type ParameterType => typeof(Tuple<string, string, Unit>);
    protected override ResourceManager ResourceManager => Strings.TestLock.ResourceManager;
    
    public override string Title => string.Format(Strings.TestLock.DashboardTitle, _bluetoothAddress);
    
    /// <summary>
    /// True as soon as the address field is non-empty, whatever text it holds.
    /// </summary>
    public override bool HasUnit => !string.IsNullOrEmpty(BluetoothAddress);

    public override string BluetoothAddress => _bluetoothAddress;

    public string QRCode => _qrCode;
    
    protected async override Task<UnitKey?> LoadKeyAsync(CancellationToken cancellationToken, bool useCache)
    {
       return await _unitsManager.GetKeyForDetachedUnitAsync(cancellationToken, BluetoothAddress, useCache);
    }
    
    /// <summary>
    /// Looks up a unit by the stored QR code and raises IsLoadingKey for the duration of the
    /// lookup.
    /// </summary>
    protected async Task<Unit?> CheckUnitAsync(CancellationToken cancellationToken)
    {
       IsLoadingKey = true;
       var unit = await _unitsManager.CheckUnitByQrCodeAsync(cancellationToken, QRCode);
       IsLoadingKey = false;

       return unit;
    }
    
    private bool IsPerformingUnitCommunication
    {
       get
       {
          // Null commands count as idle, so this is false before CreateDashboardCommands has run.
          // Only the five commands kept in fields are checked.
          return ((_openDashboardCommand?.IsBusy ?? false) || 
                   (_lockDashboardCommand?.IsBusy ?? false) ||  
                   (_changeHwTypeDashboardCommand?.IsBusy ?? false) || 
                   (_manageLedsDashboardCommand?.IsBusy ?? false) ||
                   (_dfuUpdateDashboardCommand?.IsBusy ?? false));
       }
    }
    
    protected override void CreateDashboardCommands()
    {
       // The list is rebuilt from scratch on each call. Commands are first gathered in a local
       // collection, and only the enabled ones are copied in at the end.
       DashboardCommands.Clear();
       
        var dashboardCommands = new ObservableCollection<DashboardCommand>();
        
        _openDashboardCommand = Get<OpenOnlineDashboardCommand>();
        dashboardCommands.Add(_openDashboardCommand);

        _lockDashboardCommand = Get<LockOnlineDashboardCommand>();
        dashboardCommands.Add(_lockDashboardCommand);
        
        dashboardCommands.Add(Get<ReadStatusDashboardCommand>());
        
        var dfuUpdateDashboardCommand = Get<DFUUpdateDetachedUnitDashboardCommand>();
        // The DFU command reads the address lazily and calls back into this view model to reload
        // the key and rescan, so it sees later changes to the address.
        dfuUpdateDashboardCommand.BluetoothAddressProvider  =  () => BluetoothAddress;
        dfuUpdateDashboardCommand.ReloadKeyTaskFactory = async cancellationToken => await ReloadKeyAsync(cancellationToken);
        dfuUpdateDashboardCommand.RescanForUnitTaskFactory = async cancellationToken => await ScanForUnitAsync(cancellationToken);
        dfuUpdateDashboardCommand.IsEnabledFunc = () => UnitWasDiscovered && !IsPerformingUnitCommunication;
        _dfuUpdateDashboardCommand = dfuUpdateDashboardCommand;
           
        dashboardCommands.Add(_dfuUpdateDashboardCommand);
        
        _changeHwTypeDashboardCommand = Get<ChangeHWTypeDashboardCommand>();
        dashboardCommands.Add(_changeHwTypeDashboardCommand);
        
        _manageLedsDashboardCommand = Get<ManageLedsDashboardCommand>();
        dashboardCommands.Add(_manageLedsDashboardCommand);
        
        dashboardCommands.Add(Get<ConfigureOnlineDashboardCommand>());
        
        var makeNormal = Get<LockSettingsDashboardCommandNoQRCode>();
        makeNormal.UnitSettingsPresets = UnitSettingsPresets;
        dashboardCommands.Add(makeNormal);
        
        // Both configure commands share one Unit that holds only the address as it is now, so
        // later address changes do not reach it. Their install job providers return null.
        var unit = new Unit();
        unit.BluetoothAddress = BluetoothAddress;
        
        var makeLE = Get<ConfigureLeOnlyDashboardCommand>();
        makeLE.UnitProvider = () => unit;
        makeLE.InstallJobAddressIdProvider = () => null;
        makeLE.InstallJobIdProvider = () => null;
        dashboardCommands.Add(makeLE);
        
        var makeDual = Get<ConfigureDualDashboardCommand>();
        makeDual.UnitProvider = () => unit;
        makeDual.InstallJobAddressIdProvider = () => null;
        makeDual.InstallJobIdProvider = () => null;
        dashboardCommands.Add(makeDual);
                
        // Every unit operation command gets the key current at this moment and the common rule:
        // the unit was discovered and none of the tracked commands is busy.
        foreach (var command in dashboardCommands.Where(command => command is UnitOperationDashboardCommand))
        {
           (command as UnitOperationDashboardCommand).UnitKey = Key;
           command.IsEnabledFunc = () => UnitWasDiscovered && !IsPerformingUnitCommunication;
        }

        // Replaces the rule set in the loop above. Dual mode also needs a key whose software
        // version is strictly between 4.00 and 4.50. For example, 4.10 enables it when the unit is
        // discovered and idle, while 4.00, 4.50 or a missing version gives false.
        makeDual.IsEnabledFunc = () => 
        {
           if (makeDual.UnitKey is not null && makeDual.UnitKey.SoftwareVersion?.CompareTo(new Version("4.00")) > 0 &&
               makeDual.UnitKey.SoftwareVersion?.CompareTo(new Version("4.50")) < 0 && UnitWasDiscovered)
           {
              return !IsPerformingUnitCommunication;
           }
           return false;
        };
        
        // Applies the same version window and checks as the dual command to the LE-only command.
        makeLE.IsEnabledFunc = () => 
        {
           if (makeLE.UnitKey is not null && makeLE.UnitKey.SoftwareVersion?.CompareTo(new Version("4.00")) > 0 &&
               makeLE.UnitKey.SoftwareVersion?.CompareTo(new Version("4.50")) < 0 && UnitWasDiscovered)
           {
              return !IsPerformingUnitCommunication;
           }
           return false;
        };
        
        // QR-based commands receive the QR code and address as they are now; SetError and the
        // other two state setters later blank these values.
        foreach (var commandByQr in dashboardCommands.Where(command => command is OnlineByQrDashboardCommand))
        {
           (commandByQr as OnlineByQrDashboardCommand).QR = QRCode;
           (commandByQr as OnlineByQrDashboardCommand).BluetoothAddress = BluetoothAddress;
        }
        
        // Only commands whose IsEnabled is true right now are published, so a command that is
        // disabled at build time stays off the dashboard until this method runs again.
        foreach (var command in dashboardCommands.Where(command => command.IsEnabled))
        {
           DashboardCommands.Add(command);
        }
    }
    
    protected override void OnFailedToDiscoverUnit()
    {
       base.OnFailedToDiscoverUnit();
       
       // The not-found dialog appears only when a QR code was supplied. The dialog task is
       // discarded, not awaited.
       if (QRCode != null)
       {
          _ = DialogManager.ShowYesNoQuestionAsync(Strings.Errors.FailedToFindUnitTitle,
             Strings.Errors.FailedToFindUnitContent, Strings.Shared.Ok);
       }
    }
    
    private void SetEmpty()
    {
       // Each of these three state setters puts a placeholder text in the address field and blanks
       // the address and QR code on every QR-based command. It then asks each of those commands to
       // re-evaluate IsEnabled.
       _bluetoothAddress = Strings.QRScan.NoQr;
       
       foreach (var commandByQr in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
       {
          (commandByQr as OnlineByQrDashboardCommand).BluetoothAddress = "";
          (commandByQr as OnlineByQrDashboardCommand).QR = "";
          commandByQr.RaiseIsEnabledChanged();
       }
    }
    
    private void SetUnknown()
    {
       _bluetoothAddress = Strings.QRScan.Unknown;
       
       foreach (var commandByQr in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
       {
          (commandByQr as OnlineByQrDashboardCommand).BluetoothAddress = "";
          (commandByQr as OnlineByQrDashboardCommand).QR = "";
          commandByQr.RaiseIsEnabledChanged();
       }  
    }
    
    private void SetError()
    {
       _bluetoothAddress = Strings.QRScan.Error;
       
       foreach (var commandByQr in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
       {
          (commandByQr as OnlineByQrDashboardCommand).BluetoothAddress = "";
          (commandByQr as OnlineByQrDashboardCommand).QR = "";
          commandByQr.RaiseIsEnabledChanged();
       }
    }
    
    protected override async void OnNavigatedToAsync(object parameter)
    {
       base.OnNavigatedToAsync(parameter);
       
       // Each item is read with a safe cast, so a parameter of another type leaves the address,
       // the QR code and the unit all null.
       _bluetoothAddress = (parameter as Tuple<string, string, Unit>)?.Item1;
       _qrCode = (parameter as Tuple<string, string, Unit>)?.Item2;
       Unit = (parameter as Tuple<string, string, Unit>)?.Item3;
       
       await ParceCodeAsync(_qrCode);
    }

    private async Task ParceCodeAsync(string code)
    {
       try
       {
          _qrCode = code;
          // The address from the navigation tuple is replaced here by the unit's own address. It
          // is null when no unit was passed.
          _bluetoothAddress = Unit?.BluetoothAddress;
          await OnAfterQRScanned();
       }
       catch
       {
          // Any exception from the load sequence, except the cancellation handled inside it, ends
          // here and moves the view to the error state.
          SetError();
       }
    }
    
    protected async Task OnAfterQRScanned()
    {
       try
       {
          // The steps run in a fixed order: key lookup, then presets, then the scan, each through
          // the base loader except the presets.
          await LoadAsync(cancellationToken => GetKeyAsync(cancellationToken));
             
          if (Unit?.Id is not null)
          {
             // Presets are fetched only for units with an id, and they use the view model's own
             // token rather than the loader's.
             UnitSettingsPresets = await _unitsManager.GetPresetsAsync(CancellationToken, Unit.Id.Value);
          }
             
          await LoadAsync(cancellationToken =>  ScanForUnitAsync(cancellationToken));

          // After the scan, the open command runs on its own, but only if it reports enabled at
          // that moment.
          if (_openDashboardCommand is not null && _openDashboardCommand.IsEnabled)
          {
             _openDashboardCommand.Command?.Execute(null);
          }
       }
       catch (TaskCanceledException)
       {
       }
    }
}
}
