/*
 * Builds the reply to the unit's done message from the type, the length, the nonce and four
 * encrypted zero bytes.
 */
using System.Linq;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal class AkepDoneResponse : AkepResponseMessage
    {
        public override AkepRequestType RequestType
        {
            get { return AkepRequestType.DoneResponse; }
        }

        public override byte[] Data
        {
            get
            {
                using (var s = new StreamHelper())
                {
                    // There are two passes. The first, with Length 0, measures the bytes written,
                    // and the second rewrites from the start with that size, which also enters the
                    // encryption header.
                    while (Length == 0)
                    {
                        Length = (short)s.Position;
                        s.Seek(0);
                        s.WriteShort((short)RequestType);
                        s.WriteShort(Length);
                        s.WriteInt32(Nonce);
                        s.Write(Encrypt(new byte[4]));
                    }
                    return s.ToArray();
                }
            }
        }
    }
}
