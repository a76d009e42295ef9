/*
 * Decep message codes stored as short. Each request is odd and its response is the next even
 * value; 0x0009 and 0x000A are not defined.
 */
namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal enum DecepMessageType : short
    {
        HelloRequest = 0x0001,

        HelloResponse = 0x0002,

        AuthRequest = 0x0003,

        AuthResponse = 0x0004,

        VersionRequest = 0x0005,

        VersionResponse = 0x0006,

        OpenCommandRequest = 0x0007,

        OpenCommandResponse = 0x0008,

        DoneRequest = 0x000B,

        DoneResponse = 0x000C
    }
}
