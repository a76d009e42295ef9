/*
 * Answers a unit status report with an encrypted four-byte value carrying IsLastCommand.
 */
using System;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal class AkepStatusResponse : AkepResponseMessage
    {
        public bool IsLastCommand { get; set; }

        public override AkepRequestType RequestType
        {
            get { return AkepRequestType.StatusResponse; }
        }

        public override byte[] Data
        {
            get
            {
                using (var s = new StreamHelper())
                {
                    while (Length == 0)
                    {
                        // The first pass measures the size with Length 0. The second rewrites with
                        // that size in both the header and the encryption header.
                        Length = (short)s.Position;
                        s.Seek(0);
                        s.WriteShort((short)RequestType);
                        s.WriteShort(Length);
                        s.WriteInt32(Nonce);
                        // The flag is encoded as an int: 1 for true and 0 for false.
                        var encryptedData = Encrypt(Convert.ToInt32(IsLastCommand).GetBytes());
                        s.Write(encryptedData);
                    }
                    return s.ToArray();
                }
            }
        }
    }
}
