/*
 * Carries one chunk of bytes received from a unit to DataReceived handlers.
 */
using System;

namespace GalsaNix.TalvatroUnitProtocol
{
    public class DataReceivedEventArgs : EventArgs
    {
        public DataReceivedEventArgs(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; private set; }
    }
}
