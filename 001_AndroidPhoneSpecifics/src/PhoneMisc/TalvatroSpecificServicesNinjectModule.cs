/*
 * Turns the Bluetooth adapter on and off as tasks that complete when Android broadcasts the
 * adapter's state change. Each on or off request stores a TaskCompletionSource and registers a
 * broadcast receiver filtered to state-change intents. The receiver raises an on or off event. The
 * matching handler then raises IsBluetoothOnChanged, completes or cancels the pending task
 * according to the adapter's real state, clears it and unregisters the receiver. Restart awaits
 * the off request and then the on request in sequence.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AndroidPhoneSpecifics.TalvatroUnits;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services;
using GalsaNix.Services.Storage;
using Ninject.Activation;
using Ninject.Modules;
using SQLite;

namespace AndroidPhoneSpecifics.PhoneMisc
{
    internal class BluetoothManager : IBluetoothManager
    {
        private readonly IContextProvider _contextProvider;
        /// <summary>
        /// Set only while an on or off request is waiting for its broadcast; otherwise null.
        /// </summary>
        private BluetoothStateChangedBroadcastReceiver _bluetoothStateChangedBroadcastReceiver;
        /// <summary>
        /// Pending turn-off request; the off handler completes it and then sets it to null.
        /// </summary>
        private TaskCompletionSource<object> _turnOffBluetoothTaskCompletionSource;

        private TaskCompletionSource<object> _turnOnBluetoothTaskCompletionSource;

        public BluetoothManager(IContextProvider contextProvider)
        {
            _contextProvider = contextProvider;
        }


        public string BluetoothAddress
        {
            get
            {
                if (!IsBluetoothOn)
                {
                    throw new GalsaNix.TalvatroUnitProtocol.ProtocolExceptions.BluetoothModuleIsOffException();
                }


                // Colons are stripped, so "AA:BB:CC:DD:EE:FF" becomes "AABBCCDDEEFF".
                return Android.Bluetooth.BluetoothAdapter.DefaultAdapter?.Address.Replace(":", "") ?? "000000000000";
            }
        }

        public bool IsBluetoothOn => Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsEnabled;

        public Task TurnOnBluetoothAsync(CancellationToken cancellationToken)
        {
            // If the adapter is already on, a completed task is returned and no receiver is
            // registered.
            if (Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsEnabled)
            {
                return Task.FromResult<object>(null);
            }

            _turnOnBluetoothTaskCompletionSource = new TaskCompletionSource<object>();
            SubscribeForEvents();

            // Kept in a local variable because the failure branch below sets the field to null
            // before the task is returned.
            var turnOnTaskCompletionSource = _turnOnBluetoothTaskCompletionSource;
            // Enable returns false when the request could not be started. The task is then
            // cancelled at once and the receiver removed, so the caller gets a cancelled task
            // instead of one that never completes.
            if (!Android.Bluetooth.BluetoothAdapter.DefaultAdapter.Enable())
            {
                _turnOnBluetoothTaskCompletionSource = null;
                UnsibscribeFromEvents();
                turnOnTaskCompletionSource.TrySetCanceled();
            }
            return turnOnTaskCompletionSource.Task;
        }

        public async Task RestartBluetoothAsync(CancellationToken cancellationToken)
        {
            // Awaited in order, so the on request starts only after the off request's task has
            // finished.
            await TurnOffBluetoothAsync(cancellationToken);
            await TurnOnBluetoothAsync(cancellationToken);
        }

        public event EventHandler IsBluetoothOnChanged;

        public Task TurnOffBluetoothAsync(CancellationToken cancellationToken)
        {
            if (!Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsEnabled)
            {
                return Task.FromResult<object>(null);
            }

            _turnOffBluetoothTaskCompletionSource = new TaskCompletionSource<object>();
            SubscribeForEvents();

            // The returned task stays pending until an off broadcast reaches the handler.
            Android.Bluetooth.BluetoothAdapter.DefaultAdapter.Disable();
            return _turnOffBluetoothTaskCompletionSource.Task;
        }

        private void SubscribeForEvents()
        {
            _bluetoothStateChangedBroadcastReceiver = new BluetoothStateChangedBroadcastReceiver();
            _bluetoothStateChangedBroadcastReceiver.BluetoothTurnedOn += bluetoothTurnedOnBroadcastReceiver_BluetoothTurnedOn;
            _bluetoothStateChangedBroadcastReceiver.BluetoothTurnedOff += bluetoothTurnedOnBroadcastReceiver_BluetoothTurnedOff;


            var intentFilter = new Android.Content.IntentFilter();
            intentFilter.AddAction(Android.Bluetooth.BluetoothAdapter.ActionStateChanged);


            // Registered on the context that is current now; UnsibscribeFromEvents later
            // unregisters through whichever context is current then.
            _contextProvider.Context.RegisterReceiver(_bluetoothStateChangedBroadcastReceiver, intentFilter);
        }

        private void UnsibscribeFromEvents()
        {
            // Returns quietly when no receiver is registered, so a second call does nothing.
            if (_bluetoothStateChangedBroadcastReceiver == null)
            {
                return;
            }

            _contextProvider.Context.UnregisterReceiver(_bluetoothStateChangedBroadcastReceiver);
            _bluetoothStateChangedBroadcastReceiver.BluetoothTurnedOn -= bluetoothTurnedOnBroadcastReceiver_BluetoothTurnedOn;
            _bluetoothStateChangedBroadcastReceiver.BluetoothTurnedOff -= bluetoothTurnedOnBroadcastReceiver_BluetoothTurnedOff;
            _bluetoothStateChangedBroadcastReceiver = null;
        }

        private void bluetoothTurnedOnBroadcastReceiver_BluetoothTurnedOn(object sender, EventArgs e)
        {
            // Raised for every on broadcast, including changes this class did not request.
            IsBluetoothOnChanged?.Invoke(this, EventArgs.Empty);

            if (_turnOnBluetoothTaskCompletionSource == null)
            {
                return;
            }

            // Checks the adapter itself instead of trusting the broadcast, and cancels the task if
            // the adapter is not enabled by now.
            if (Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsEnabled)
            {
                _turnOnBluetoothTaskCompletionSource.TrySetResult(null);
            }
            else
            {
                _turnOnBluetoothTaskCompletionSource.TrySetCanceled();
            }

            // Cleared before unregistering, so a later broadcast finds no pending task.
            _turnOnBluetoothTaskCompletionSource = null;

            UnsibscribeFromEvents();
        }

        private void bluetoothTurnedOnBroadcastReceiver_BluetoothTurnedOff(object sender, EventArgs e)
        {
            IsBluetoothOnChanged?.Invoke(this, EventArgs.Empty);

            if (_turnOffBluetoothTaskCompletionSource == null)
            {
                return;
            }

            // Mirrors the on handler: the task completes only if the adapter really reports that
            // it is disabled.
            if (!Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsEnabled)
            {
                _turnOffBluetoothTaskCompletionSource.TrySetResult(null);
            }
            else
            {
                _turnOffBluetoothTaskCompletionSource.TrySetCanceled();
            }

            _turnOffBluetoothTaskCompletionSource = null;
            UnsibscribeFromEvents();
        }
    }

    /// <summary>
    /// Turns adapter state-change broadcasts into two .NET events, one for fully on and one for
    /// fully off.
    /// </summary>
    internal class BluetoothStateChangedBroadcastReceiver: Android.Content.BroadcastReceiver
    {
        public event EventHandler BluetoothTurnedOn;
        public event EventHandler BluetoothTurnedOff;
        public override void OnReceive(Android.Content.Context context, Android.Content.Intent intent)
        {
            // int.MinValue is the fallback when the intent has no state extra. It matches no case,
            // so such intents are ignored, as are the turning-on and turning-off states.
            var state = intent.GetIntExtra(Android.Bluetooth.BluetoothAdapter.ExtraState, int.MinValue);
            switch (state)
            {
                case (int)Android.Bluetooth.State.Off:
                    BluetoothTurnedOff?.Invoke(this, EventArgs.Empty);
                    break;
                    case (int)Android.Bluetooth.State.On:
                    BluetoothTurnedOn?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }
    }
}
