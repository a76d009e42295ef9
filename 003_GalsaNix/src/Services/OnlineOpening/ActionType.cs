namespace GalsaNix.Services.OnlineOpening
{
    /// <summary>
    /// Represents the door action type
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// The read information from unit
        /// </summary>
        READ,
        /// <summary>
        /// The close
        /// </summary>
        CLOSE
    }
}
