/*
 * Blacklist of Bluetooth addresses, added after success or after failure for a given time, and
 * removable by string or ulong address.
 */
namespace GalsaNix.TalvatroUnitProtocol.Services.BlackList
{
    internal interface IBlackListService
    {
        BlackListItem[] Items { get; }
        void AddAfterSuccess(string bluetoothAddress);
        void AddAfterFail(string bluetoothAddress, int timeToBeBlacklisted);
        void Remove(string bluetoothAddress);
        void Remove(ulong bluetoothAddress);
    }
}
