/*
 * Creates Akep messages by type: responses with no input, and requests built from a Stream.
 */
using GalsaNix.TalvatroUnitProtocol.Akep.Messages;
using System.IO;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    internal interface IAkepMessagesFactory
    {
        T CreateAkepResponseMessage<T>() where T : AkepResponseMessage;

        T CreateAkepRequestMessage<T>(Stream stream) where T : AkepRequestMessage;
    }
}
