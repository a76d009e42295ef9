/*
 * Parses an authentication request body after the base header and requires a total length of 76.
 * It then rebuilds the type, length and every field in wire order into Data.
 */
using System;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    class AkepAuthRequest : AkepRequestMessage
    {
        #region Public Properties

        public override AkepRequestType RequestType => AkepRequestType.AuthRequest;
        public byte[] ServerId { get; private set; }
        public byte[] ClientRandom { get; private set; }
        public byte[] RemoteOmac { get; private set; }
        public byte[] StatusEncrypted { get; private set; }
        #endregion

        #region Public Methods

        public override void Read(StreamHelper input)
        {
            base.Read(input);

            // 76 is the 72 body bytes read below (16 + 16 + 16 + a 4-byte nonce + 20 status bytes)
            // plus 4 header bytes, if the type and Length take two bytes each.
            if (Length != 76)
            {
                throw new ArgumentException("Wrong mesage length");
            }

            ServerId = input.Read(0, 16);
            ClientRandom = input.Read(0, 16);
            RemoteOmac = input.Read(0, 16);
            Nonce = input.ReadInt32();
            StatusEncrypted = input.Read(0, 16+4);

            // The fields are concatenated in the same order they were read, with the type and
            // length in front.
            Data = Utilities.CombineByteArrays(
                ByteArrayExtentions.GetBytes((short) RequestType),
                ByteArrayExtentions.GetBytes(Length),
                ServerId, ClientRandom, RemoteOmac,
                ByteArrayExtentions.GetBytes(Nonce), StatusEncrypted
                );
        }

        #endregion
    }
}
