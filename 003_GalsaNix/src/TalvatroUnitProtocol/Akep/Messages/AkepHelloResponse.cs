/*
 * Builds the client's hello answer. It echoes the server id and random and adds a client id,
 * derived by OMAC from the local Bluetooth address, plus 16 random bytes. It then appends an OMAC
 * keyed with the authentication key over those four values.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal class AkepHelloResponse : AkepResponseMessage
    {
        private readonly byte[] authenticationKey;

        public AkepHelloResponse(byte[] localBluetooAddress, byte[] authenticationKey)
        {
            this.authenticationKey = authenticationKey;
            ClientId = ProtocolUtilities.GenerateOmac(ProtocolUtilities.SALT_ID_ME, localBluetooAddress);
            // The random bytes are made once per instance, so every read of Data repeats the same
            // value.
            ClientRandom = Utilities.CreateRandomBytes(16);
        }

        public byte[] ServerId { get; set; }

        public byte[] ServerRandom { get; set; }

        public byte[] ClientId { get; }

        public byte[] ClientRandom { get; }

        public override AkepRequestType RequestType => AkepRequestType.HelloResponse;

        public override byte[] Data
        {
            get
            {
                using (var s = new StreamHelper())
                {
                    s.WriteShort((short)RequestType);
                    // This zero placeholder for the length is overwritten once the full size is
                    // known; no encryption uses it here, so one pass is enough.
                    s.WriteShort(0);
                    // ServerId and ServerRandom must be set from the server hello before Data is
                    // read.
                    s.Write(ServerId);
                    s.Write(ServerRandom);
                    s.Write(ClientId);
                    s.Write(ClientRandom);

                    s.Write(ProtocolUtilities.GenerateOmac(authenticationKey, ServerId, ServerRandom, ClientId,
                        ClientRandom));

                    // remember data length
                    Length = (short)s.Position;

                    // ..to put it into the beginning of data array
                    s.Seek(2);
                    s.WriteShort(Length);

                    return s.ToArray();
                }
            }
        }
    }
}
