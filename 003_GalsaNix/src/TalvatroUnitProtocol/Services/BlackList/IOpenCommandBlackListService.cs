namespace GalsaNix.TalvatroUnitProtocol.Services.BlackList
{
    /// <summary>
    /// The blacklist of units after opening.
    /// </summary>
    internal interface IOpenCommandBlackListService : IBlackListService
    {
    }
}
