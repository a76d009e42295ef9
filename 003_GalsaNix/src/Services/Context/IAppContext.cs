using GalsaNix.Services.Models;


namespace GalsaNix.Services.Context
{
    /// <summary>
    /// Shared state for the signed-in session. UserId and IsUnitOwner are read-only here, so
    /// callers cannot set them directly and must change User or the related state instead.
    /// Customers is an array that callers replace as a whole through its setter. Reset is the
    /// single entry point for clearing this context, so any new state added here should be cleared
    /// there too.
    /// </summary>
    public interface IAppContext
    {
        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        int UserId { get; }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        /// <value>
        /// The user.
        /// </value>
        User User { get; set; }

        /// <summary>
        /// Gets or sets the security configuration.
        /// </summary>
        /// <value>
        /// The security configuration.
        /// </value>
        SecurityConfig SecurityConfig { get; set; }

        /// <summary>
        /// Gets or sets the mobile configuration.
        /// </summary>
        /// <value>
        /// The mobile configuration.
        /// </value>
        MobileConfig MobileConfig { get; set; }

        /// <summary>
        /// Gets or sets the information message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        string Message { get; set; }

        /// <summary>
        /// Gets or sets the scan interval in milliseconds.
        /// </summary>
        /// <value>
        /// The scan interval.
        /// </value>
        int LEScanInterval { get; set; }

        /// <summary>
        /// Gets a value indicating whether the current user is owner of the current unit.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this is unit owner; otherwise, <c>false</c>.
        /// </value>
        bool IsUnitOwner { get; }

        /// <summary>
        /// Gets or sets the customers list.
        /// </summary>
        /// <value>
        /// The customers.
        /// </value>
        Customer[] Customers { get; set; }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        void Reset();
    }
}
