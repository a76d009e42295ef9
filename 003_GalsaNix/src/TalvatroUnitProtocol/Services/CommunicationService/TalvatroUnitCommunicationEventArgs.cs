/*
 * Carries one progress step and the address of the unit it concerns. Both values are fixed at
 * construction, and the address is an empty string when the sender gives none.
 */
using System;

using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommunicationService
{
    public class TalvatroUnitCommunicationEventArgs : EventArgs
    {
        public string BluetoothAddress
        {
            get;
            private set;
        }

        public TalvatroCommandExecutionProgress Progress
        {
            get;
            private set;
        }

        public TalvatroUnitCommunicationEventArgs(TalvatroCommandExecutionProgress progress, string bluetoothAddress = "")
        {
            Progress = progress;
            BluetoothAddress = bluetoothAddress;
        }
    }
}
