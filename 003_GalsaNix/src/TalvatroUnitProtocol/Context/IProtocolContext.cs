/*
 * Mutable per-session protocol state: the auth, derive and session keys, the local MAC address, an
 * int nonce, client and server IDs and random values, and the command factory. Every member is
 * settable, and Reset is the only operation.
 */
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;

namespace GalsaNix.TalvatroUnitProtocol.Context
{
    internal interface IProtocolContext
    {
        byte[] AuthKey { get; set; }

        byte[] DeriveKey { get; set; }

        byte[] SessionKey { get; set; }

        byte[] LocalMac { get; set; }

        int Nonce { get; set; }

        byte[] ClientID { get; set; }

        byte[] ServerID { get; set; }

        byte[] ClientRandom { get; set; }

        byte[] ServerRandom { get; set; }

        ITalvatroUnitCommandFactory TalvatroUnitCommandFactory { get; set; }

        void Reset();
    }
}
