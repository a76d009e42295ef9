/*
 * Holds per-session protocol state as mutable properties: key material, a nonce, a local MAC, both
 * sides' identifiers and random values. Reset replaces every byte array with a new empty one and
 * zeroes the nonce, so readers after a reset get empty arrays rather than null. The command
 * factory must be assigned before it is read.
 */
using System;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using Ninject;

namespace GalsaNix.TalvatroUnitProtocol.Context
{
    class ProtocolContext : IProtocolContext
    {
        public byte[] AuthKey { get; set; }

        public byte[] DeriveKey { get; set; }

        public byte[] SessionKey { get; set; }

        public int Nonce { get; set; }

        public byte[] LocalMac { get; set; }

        public byte[] ClientID { get; set; }

        public byte[] ServerID { get; set; }

        public byte[] ClientRandom { get; set; }

        public byte[] ServerRandom { get; set; }

        public void Reset()
        {
            AuthKey =new byte[0];

            DeriveKey = new byte[0];

            SessionKey = new byte[0];

            Nonce = 0;

            LocalMac = new byte[0];
            
            ClientID = new byte[0];

            ServerID = new byte[0];

            ClientRandom = new byte[0];

            ServerRandom = new byte[0];
        }

        private ITalvatroUnitCommandFactory talvatroUnitCommandFactory;
        public ITalvatroUnitCommandFactory TalvatroUnitCommandFactory
        {
            get
            {
                // Reading the factory before it is set throws, instead of handing callers a null
                // to fail on later.
                if (talvatroUnitCommandFactory == null)
                    throw  new Exception("TalvatroUnitCommandFactory should be set before communicating with units");
                return talvatroUnitCommandFactory;
            }
            set { talvatroUnitCommandFactory = value; }
        }
    }
}
