/*
 * Reads the unit's report on one command. The decrypted body starts with the command type, which
 * selects the command from the factory, and the remaining bytes go to that command's DataFromUnit.
 */
using System.Linq;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal class AkepStatusRequest : AkepRequestMessage
    {
        public AkepStatusRequest(ITalvatroUnitCommandFactory talvatroUnitCommandFactory)
        {
            TalvatroUnitCommandFactory = talvatroUnitCommandFactory;
        }

        private ITalvatroUnitCommandFactory TalvatroUnitCommandFactory { get; }

        public ITalvatroUnitCommand TalvatroUnitCommand { get; private set; }

        public override AkepRequestType RequestType
        {
            get { return AkepRequestType.StatusRequest; }
        }

        public override void Read(StreamHelper input)
        {
            base.Read(input);

            Nonce = input.ReadInt32();
            var encryptedData = input.Read();

            var decryptedData = Decrypt(encryptedData);

            var command = (TalvatroUnitCommandType)decryptedData.GetInt16();
            decryptedData.GetInt16(2);

            TalvatroUnitCommand = TalvatroUnitCommandFactory.CreateTalvatroUnitCommand(command);

            // The payload begins at offset 4, after two shorts. For a lock report, bytes 4 to 7
            // give LockDelay and bytes 8 to 11 give LockTime.
            TalvatroUnitCommand.DataFromUnit = decryptedData.Skip(4).ToArray();
        }
    }
}
