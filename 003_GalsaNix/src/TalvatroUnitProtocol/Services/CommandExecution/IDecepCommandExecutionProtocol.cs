namespace GalsaNix.TalvatroUnitProtocol.Services.CommandExecution
{
    /// <summary>
    /// DECEP, for units with software below 4.00.
    /// </summary>
    internal interface IDecepCommandExecutionProtocol : ICommandExecutionProtocol
    {
    }
}
