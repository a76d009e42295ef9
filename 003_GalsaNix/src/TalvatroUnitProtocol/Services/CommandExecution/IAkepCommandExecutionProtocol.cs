namespace GalsaNix.TalvatroUnitProtocol.Services.CommandExecution
{
    /// <summary>
    /// AKEP, for units with software 4.00 and later.
    /// </summary>
    internal interface IAkepCommandExecutionProtocol : ICommandExecutionProtocol
    {
    }
}
