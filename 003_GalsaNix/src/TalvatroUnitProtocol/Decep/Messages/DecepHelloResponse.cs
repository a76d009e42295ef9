/*
 * Parses the plaintext hello reply as five fixed-size fields after the length: a 6-byte client id,
 * a 16-byte client random, a 6-byte server id, a 16-byte server random and a 16-byte OMAC.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal class DecepHelloResponse : DecepResponse
    {
        public override DecepMessageType RequestType { get; } = DecepMessageType.HelloResponse;

        public DecepHelloResponse()
        {
            // These arrays fix each field's size for Read, which replaces them with the bytes read
            // from the stream.
            ClientId = new byte[6];
            ClientRandom = new byte[16];
            ServerId = new byte[6];
            ServerRandom = new byte[16];
            Omac = new byte[16];
        }

        public byte[] ServerId { get; private set; }

        public byte[] ServerRandom { get; private set; }

        public byte[] ClientId { get; private set; }

        public byte[] ClientRandom { get; private set; }

        public byte[] Omac { get; private set; }

        public override void Read(StreamHelper input)
        {
            base.Read(input);

            ClientId = input.Read(0, ClientId.Length);
            ClientRandom = input.Read(0, ClientRandom.Length);
            ServerId = input.Read(0, ServerId.Length);
            ServerRandom = input.Read(0, ServerRandom.Length);
            Omac = input.Read(0, Omac.Length);
        }
    }
}
