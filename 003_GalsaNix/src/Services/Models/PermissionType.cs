namespace GalsaNix.Services.Models
{
    /// <summary>
    /// Represents a user roles
    /// </summary>
    public enum PermissionType
    {
        /// <summary>
        /// The unit owner
        /// </summary>
        UNIT_OWNER,
        /// <summary>
        /// The installjob master
        /// </summary>
        INSTALLJOB_MASTER,
        /// <summary>
        /// The installjob edit
        /// </summary>
        INSTALLJOB_EDIT,
        /// <summary>
        /// The installjob manufacturer
        /// </summary>
        INSTALLJOB_MANUFACTURER,
        /// <summary>
        /// The contractor
        /// </summary>
        Contractor
    }
}
