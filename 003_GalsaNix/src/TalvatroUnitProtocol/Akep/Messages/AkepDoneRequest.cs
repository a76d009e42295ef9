/*
 * Reads the unit's done message: after the base length come a four-byte nonce and an encrypted
 * body whose first four bytes become Status.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal class AkepDoneRequest : AkepRequestMessage
    {
        public override AkepRequestType RequestType
        {
            get { return AkepRequestType.DoneRequest; }
        }

        public int Status { get; private set; }

        public override void Read(StreamHelper input)
        {
            base.Read(input);

            Nonce = input.ReadInt32();
            var encryptedData = input.Read();

            Status = Decrypt(encryptedData).GetInt32();
        }
    }
}
