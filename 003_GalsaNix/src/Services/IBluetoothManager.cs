/*
 * Exposes a Bluetooth address and on/off state, lets callers turn Bluetooth on or restart it
 * asynchronously, and raises IsBluetoothOnChanged on state changes.
 */
using System;
using System.Threading.Tasks;

namespace GalsaNix.Services
{
    public interface IBluetoothManager
    {
        string BluetoothAddress { get; }
        bool IsBluetoothOn { get; }
        Task TurnOnBluetoothAsync(System.Threading.CancellationToken cancellationToken);
        Task RestartBluetoothAsync(System.Threading.CancellationToken cancellationToken);

        event EventHandler IsBluetoothOnChanged;
    }
}
