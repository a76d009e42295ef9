/*
 * Akep message type codes stored as short. Requests take even values from 20 to 28, each with its
 * response one higher, for example Auth 22 and 23. The fast responses use 0x00F0 to 0x00F2.
 */
namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal enum AkepRequestType : short
    {
        HelloRequest = 20,
        HelloResponse = 21,
        AuthRequest = 22,
        AuthResponse = 23,
        CommandRequest = 24,
        CommandResponse = 25,
        StatusRequest = 26,
        StatusResponse = 27,
        DoneRequest = 28,
        DoneResponse = 29,
        FastAuthResponse = 0x00f0,
        FastOpenResponse = 0x00f1,
        FastLockResponse = 0x00f2
    }
}
