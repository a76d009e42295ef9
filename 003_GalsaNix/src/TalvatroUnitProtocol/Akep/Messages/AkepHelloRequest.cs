/*
 * Parses the server hello, which carries a 16-byte server id and a 16-byte server random, and
 * rebuilds the raw message bytes in Data.
 */
using System;
using System.Linq;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal class AkepHelloRequest : AkepRequestMessage
    {
        public AkepHelloRequest()
        {
            ServerRandom = new byte[16];
            ServerId = new byte[16];
        }

        public override AkepRequestType RequestType => AkepRequestType.HelloRequest;

        public byte[] ServerId { get; private set; }

        public byte[] ServerRandom { get; private set; }

        public override void Read(StreamHelper input)
        {
            base.Read(input);

            // Only 36 is accepted: 2 bytes of type, 2 of length, 16 of id and 16 of random.
            if (Length != 36)
                throw new ArgumentException("Wrong mesage length");
            ServerId = input.Read(0, ServerId.Length);
            ServerRandom = input.Read(0, ServerRandom.Length);

            // BitConverter follows host byte order, so reversing the bytes gives big-endian type
            // and length fields on little-endian hosts.
            Data =
                Utilities.CombineByteArrays(
                    BitConverter.GetBytes((short)RequestType).Reverse().ToArray(),
                    BitConverter.GetBytes(Length).Reverse().ToArray(),
                    ServerId, ServerRandom);
        }
    }
}
