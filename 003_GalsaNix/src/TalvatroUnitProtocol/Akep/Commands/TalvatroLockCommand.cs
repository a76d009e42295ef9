/*
 * Builds a lock request for the unit and reads back its reply. The server-side constructor derives
 * a challenge OMAC from the PIN and decodes the base64 valid-period block. DataForUnit joins these
 * with the current server UTC time, and DataFromUnit stores the two integers the unit answers
 * with. A lock counts as done when either integer is nonzero, a rule that ToString and
 * VerifyResult both apply.
 */
using System;
using System.Linq;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Commands
{
    public class TalvatroLockCommand : TalvatroUnitCommand
    {
        /// <summary>
        /// Leaves the helper and both byte fields unset, so reading DataForUnit needs the other
        /// constructor.
        /// </summary>
        public TalvatroLockCommand()
        { }

        public TalvatroLockCommand(TalvatroServerCommand talvatroServerCommand, ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper)
        {
            challengeOmac = ProtocolUtilities.GenerateOmac(ProtocolUtilities.SALT_CHALLENGE_USER, talvatroServerCommand.Pincode.GetBytes());
            // Convert.FromBase64String throws a FormatException if EncryptValidPeriod is not valid
            // base64.
            encryptedValidBlock = Convert.FromBase64String(talvatroServerCommand.EncryptValidPeriod);
            TalvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
        }

        private readonly ITalvatroServerDateTimeHelper TalvatroServerDateTimeHelper;
        private readonly byte[] challengeOmac;
        private readonly byte[] encryptedValidBlock;

        public override byte[] DataForUnit
        {
            get
            {
                var serverTime = TalvatroServerDateTimeHelper.ServerTimeUtc;
                // Seven bytes: the year as a short, then month, day, hour, minute and second as
                // single bytes, taken fresh on every get.
                var dateBytes = Utilities.CombineByteArrays(((short)serverTime.Year).GetBytes(), new[]
                {
                    (byte)serverTime.Month,
                    (byte)serverTime.Day,
                    (byte)serverTime.Hour,
                    (byte)serverTime.Minute,
                    (byte)serverTime.Second
                });
                // After the date come the challenge OMAC, four zero bytes and the decoded
                // valid-period block.
                return Utilities.CombineByteArrays(dateBytes, challengeOmac, new byte[4], encryptedValidBlock);
            }
        }

        public override TalvatroUnitCommandType CommandType => TalvatroUnitCommandType.Lock;

        public int LockDelay { get; private set; }

        public int LockTime { get; private set; }

        public override byte[] DataFromUnit
        {
            set
            {
                // LockDelay is read at offset 0 and LockTime at offset 4.
                LockDelay = value.ToArray().GetInt32();
                LockTime = value.ToArray().GetInt32(4);
            }
        }

        public override string ToString() => LockDelay != 0 || LockTime != 0 ? "locked" : "failed to lock";

        /// <summary>
        /// Checks the values of the command passed in, not this instance. It throws if that command
        /// is not a TalvatroLockCommand.
        /// </summary>
        public override void VerifyResult(ITalvatroUnitCommand intendedCommand)
        {
            var cmd = ((TalvatroLockCommand)intendedCommand);
            // Either value being nonzero counts as success, the same test ToString uses.
            if (cmd.LockDelay == 0 && cmd.LockTime == 0)
                throw new EpLogicException(string.Format("{0} was unsuccessfull", CommandType));
        }

    }
}
