/*
 * Reads the unit's encrypted list of command types. After the base length come a four-byte nonce
 * and an encrypted body whose second byte is the count and whose following bytes are one type
 * each.
 */
using System;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal class AkepCommandRequest : AkepRequestMessage
    {
        public override AkepRequestType RequestType
        {
            get { return AkepRequestType.CommandRequest; }
        }

        public TalvatroUnitCommandType[] Types { get; private set; }

        public override void Read(StreamHelper input)
        {
            base.Read(input);

            // Nonce must be set before Decrypt, which uses it together with SessionKey.
            Nonce = input.ReadInt32();

            var encryptedData = input.Read();
            var decryptedData = Decrypt(encryptedData);
            // Byte 0 is skipped, so a body of x, 2, 5, 7 gives Types 5 and 7.
            var count = Convert.ToUInt16(decryptedData[1]);
            Types = new TalvatroUnitCommandType[count];
            for (int i = 0; i < count; i++)
            {
                Types[i] = (TalvatroUnitCommandType)Convert.ToUInt32(decryptedData[i+2]);
            }
        }
    }
}
