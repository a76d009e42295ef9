/*
 * Base for a one-button wizard step whose action opens the adjust-transmitter screen, and which
 * moves on when that screen reports it is done. Navigation delivers a tuple of job address, unit,
 * battery voltage and Bluetooth mode, which is stored for the action and for subclasses. Showing
 * the step subscribes to the done message, and the message calls Next. Next unsubscribes and
 * clears the token, so a later showing subscribes again. An override of Next that skips the base
 * call leaves the subscription in place.
 */
using System;
using GalsaNix.Services.Keys;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels.AdjustTx;
using InstallApp.CoreNew.ViewModels.Messages;
using InstallApp.CoreNew.Strings;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public abstract class AdjustTxWizardViewModel : OneButtonWizardViewModel
    {
        private object _token;
        protected int BatteryVoltage;
        protected BtMode? BtMode;
        protected IToolBundlesService ToolBundlesService;
        private INotificationsManager Messenger;

        protected AdjustTxWizardViewModel(GalsaNix.Services.Logs.ILogService logService, IDialogManager dialogManager, INotificationsManager messenger, IToolBundlesService toolBundlesService) : base(logService, dialogManager)
        {
            ToolBundlesService = toolBundlesService;
            ActionName = Strings.Wizard.AdjustTX;
            Messenger = messenger;
        }

        protected override Type ParameterType => typeof (Tuple<InstallJobAddress, GalsaNix.Services.Models.Unit, int, BtMode?>);
        public override string ScreenTitle => Strings.Wizard.AdjustTX;
        

        private void OnAgjustTxDone(AgjustTxDoneMessage obj)
        {
            Next();
        }

        protected virtual void Next()
        {
            Messenger.UnSubscribe<AgjustTxDoneMessage>(_token);
            _token = null;
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            // A null parameter keeps the values stored by an earlier navigation.
            if (parameter == null)
            {
                return;
            }
            JobAddress = ((Tuple<InstallJobAddress, GalsaNix.Services.Models.Unit, int, BtMode?>) parameter).Item1;
            Unit = ((Tuple<InstallJobAddress, GalsaNix.Services.Models.Unit, int, BtMode?>) parameter).Item2;
            BatteryVoltage = ((Tuple<InstallJobAddress, GalsaNix.Services.Models.Unit, int, BtMode?>) parameter).Item3;
            BtMode = ((Tuple<InstallJobAddress, GalsaNix.Services.Models.Unit, int, BtMode?>) parameter).Item4;
        }

        public override void OnShownAsync()
        {
            base.OnShownAsync();
            // While a subscription is still live, showing the step again adds no second handler.
            if (_token == null)
            {
                _token = Messenger.Subscribe<AgjustTxDoneMessage>(OnAgjustTxDone);
            }
            CanPerformAction = true;
        }

        protected override void PerformAction()
        {
            // The job id is cast to int? so that a null JobAddress passes null instead of
            // throwing. The Bluetooth address likewise becomes null when Unit is null.
            NavigateTo<AdjustTxViewModel>(Tuple.Create((int?)JobAddress?.Id, Unit?.BluetoothAddress, BtMode));
        }
    }
}
