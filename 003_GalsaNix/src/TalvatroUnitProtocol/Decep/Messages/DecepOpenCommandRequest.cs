/*
 * Builds the encrypted open command. Type, length and nonce go in the clear, followed by the
 * encryption of open time, delay, a packed timestamp and a base64-decoded validity block.
 */
using System;
using System.Linq;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal class DecepOpenCommandRequest : DecepRequest
    {
        private readonly DateTime nowDateTime;
        private readonly int openTime;
        private readonly int delay;
        private readonly byte[] sessionKey;
        private readonly byte[] encryptedValidBlock;
        public override DecepMessageType RequestType { get; } = DecepMessageType.OpenCommandRequest;

        public DecepOpenCommandRequest(int nonce, byte[] sessionKey, int openTime, int delay, string encryptValidPeriod, DateTime nowDateTime)
        {
            Nonce = nonce;
            this.sessionKey = sessionKey;
            this.openTime = openTime;
            this.delay = delay;
            this.nowDateTime = nowDateTime;
            // The block is decoded in the constructor, so a malformed base64 string throws
            // FormatException before anything is sent.
            encryptedValidBlock = Convert.FromBase64String(encryptValidPeriod);
            
        }

        public override byte[] Data
        {
            get
            {
                using (StreamHelper dos = new StreamHelper())
                {
                    while (Length == 0)
                    {
                        // Uses the same two passes as the other encrypted requests, so the header
                        // inside Encrypt sees the real Length.
                        Length = (short)dos.Position;                        
                        dos.Seek(0);
                        dos.WriteShort((short)RequestType);
                        dos.WriteShort(Length);
                        dos.WriteInt32(Nonce);
                        // Packs the time into six bytes: the year as a 2-byte short, then month,
                        // day, hour and minute at one byte each. Seconds are dropped.
                        var date = Utilities.CombineByteArrays(new[] { ((short) nowDateTime.Year).GetBytes(), new byte[] {(byte) nowDateTime.Month, (byte) nowDateTime.Day, (byte) nowDateTime.Hour, (byte) nowDateTime.Minute} });
                        // The payload order is open time (4 bytes), delay (4 bytes), the 6-byte
                        // date, and then the validity block as given.
                        var data = Utilities.CombineByteArrays(new[] { openTime.GetBytes(), delay.GetBytes(), date, encryptedValidBlock });
                        dos.Write(Encrypt(sessionKey, data));
                    }

                    return dos.ToArray();
                }
            }
        }
    }
}
