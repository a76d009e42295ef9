namespace GalsaNix.TalvatroUnitProtocol.Services.BlackList
{
    /// <summary>
    /// The blacklist of units after locking.
    /// </summary>
    internal interface ILockCommandBlackListService : IBlackListService
    {
    }
}
