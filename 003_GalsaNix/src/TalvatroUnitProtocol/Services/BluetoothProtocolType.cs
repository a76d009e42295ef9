/*
 * Chooses Bluetooth Classic or Low Energy (LE) for unit discovery and connection.
 */
namespace GalsaNix.TalvatroUnitProtocol.Services
{
    public enum BluetoothProtocolType
    {
        Classic,
        LE
    }
}
