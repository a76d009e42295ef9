/*
 * Serializes a command for the unit as a type, a length, a nonce and an encrypted body that holds
 * the two-byte command type followed by the command's DataForUnit.
 */
using System.Linq;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal class AkepCommandResponse : AkepResponseMessage
    {
        public ITalvatroUnitCommand Command { get; set; }

        public override AkepRequestType RequestType
        {
            get { return AkepRequestType.CommandResponse; }
        }

        public override byte[] Data
        {
            get
            {
                using (var s = new StreamHelper())
                {
                    // Resetting Length makes every read rebuild the message. The loop then makes
                    // two passes: the first writes with Length 0 to measure the size, and the
                    // second rewrites with that size, so the encryption header carries the real
                    // length. For example, an 8-byte header plus a 40-byte encrypted body gives a
                    // Length of 48.
                    Length = 0;
                    while (Length == 0)
                    {
                        Length = (short)s.Position;
                        s.Seek(0);
                        s.WriteShort((short)RequestType);
                        s.WriteShort(Length);
                        s.WriteInt32(Nonce);

                        byte[] encryptedData = Encrypt(Utilities.CombineByteArrays(((short)Command.CommandType).GetBytes(), Command.DataForUnit));

                        s.Write(encryptedData);
                    }
                    return s.ToArray();
                }
            }
        }
    }
}
