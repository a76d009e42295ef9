/*
 * Records one Bluetooth address on a blacklist together with its TimeAdded and TimeToBeRemoved.
 * All three values are fixed by the constructor because the setters are private, and the
 * constructor does not check the order of the two times.
 */
using System;

namespace GalsaNix.TalvatroUnitProtocol.Services.BlackList
{
    internal class BlackListItem
    {
        public ulong BluetoothAddress { get; private set; }

        public DateTime TimeAdded { get; private set; }

        public DateTime TimeToBeRemoved { get; private set; }

        public BlackListItem(ulong bluetoothAddress, DateTime timeAdded, DateTime timeToBeRemoved)
        {
            BluetoothAddress = bluetoothAddress;
            TimeAdded = timeAdded;
            TimeToBeRemoved = timeToBeRemoved;
        }
    }
}
