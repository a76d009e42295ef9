using System.Globalization;

namespace GalsaNix.Services.Settings
{
    /// <summary>
    /// List of application level settings
    /// </summary>
    public interface IAppSettings
    {
        /// <summary>
        /// Gets or sets the type of the settings configuration. Can be either Corporate or Private.
        /// Corporate - Unit Installers etc.
        /// Private - Private users
        /// </summary>
        /// <value>
        /// The type of the application configuration.
        /// </value>
        CorporatePrivateType Type { get; set; }

        /// <summary>
        /// Gets the culture information.
        /// </summary>
        /// <value>
        /// The culture information.
        /// </value>
        CultureInfo CultureInfo { get; }

        /// <summary>
        /// Gets or sets the last version (build number).
        /// </summary>
        /// <value>
        /// The last version.
        /// </value>
        string LastVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has ever successfully logged in.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has ever successfully logged in; otherwise, <c>false</c>.
        /// </value>
        bool HasEverSuccessfullyLoggedIn { get; set; }

        /// <summary>
        /// Gets or sets the update URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        string UpdateURL { get; set; }
    }
}
