/*
 * Unit command kinds stored as short; Unknown is 4095, apart from Open to Lock at 0 to 3.
 */
namespace GalsaNix.TalvatroUnitProtocol.Akep.Commands
{
    public enum TalvatroUnitCommandType : short
    {
        Open = 0,
        Read = 1,
        Write = 2,
        Lock = 3,
        Unknown = 4095
    }
}
