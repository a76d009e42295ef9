namespace GalsaNix.Services.Models
{
    /// <summary>
    /// Customer type
    /// </summary>
    public enum CustomerType
    {
        /// <summary>
        /// The private
        /// </summary>
        PRIVATE,
        /// <summary>
        /// The apartment blocks
        /// </summary>
        APARTMENT_BLOCKS,
        /// <summary>
        /// The governance
        /// </summary>
        GOVERNANCE,
        /// <summary>
        /// The b2b
        /// </summary>
        B2B,
        /// <summary>
        /// The test
        /// </summary>
        TEST,
        /// <summary>
        /// The deleted
        /// </summary>
        DELETED
    }
}
