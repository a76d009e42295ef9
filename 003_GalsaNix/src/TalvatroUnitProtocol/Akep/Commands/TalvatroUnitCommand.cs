namespace GalsaNix.TalvatroUnitProtocol.Akep.Commands
{
    /// <summary>
    /// Base of the AKEP unit commands. Commands without parsed result data (open, lock) give null
    /// as TalvatroCommandData.
    /// </summary>
    public abstract class TalvatroUnitCommand : ITalvatroUnitCommand
    {
        public abstract byte[] DataForUnit { get; }

        public abstract byte[] DataFromUnit { set; }

        public abstract TalvatroUnitCommandType CommandType { get; }

        public virtual ITalvatroCommandData TalvatroCommandData => null;

        public abstract void VerifyResult(ITalvatroUnitCommand intendedCommand);
    }
}
