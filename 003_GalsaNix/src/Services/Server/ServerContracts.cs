namespace GalsaNix.Services.Server
{
    /// <summary>
    /// Represents Talvatro server environment type
    /// </summary>
    public enum EnvironmentType
    {
        /// <summary>
        /// The dev
        /// </summary>
        DEV,
        /// <summary>
        /// The test
        /// </summary>
        TEST,
        /// <summary>
        /// The prod
        /// </summary>
        PROD,
        /// <summary>
        /// The staging
        /// </summary>
        STAGING,
        /// <summary>
        /// The sandbox
        /// </summary>
        SANDBOX,
        /// <summary>
        /// The solbenor
        /// </summary>
        SOLBENOR,
        /// <summary>
        /// The altefen
        /// </summary>
        ALTEFEN,
        /// <summary>
        /// The veltelio
        /// </summary>
        VELTELIO,
        /// <summary>
        /// The ixvarex
        /// </summary>
        IXVAREX,
        /// <summary>
        /// The syneno
        /// </summary>
        SYNENO,
        /// <summary>
        /// The syneno test
        /// </summary>
        SYNENO_TEST

    }

    /// <summary>
    /// Represents a talvatro server
    /// </summary>
    public interface ITalvatroServer
    {
        /// <summary>
        /// Gets the asynchronous by using builder
        /// </summary>
        /// <typeparam name="ResponseType">The type of the esponse type.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="config">The configuration.</param>
        /// <returns>Response data</returns>
        System.Threading.Tasks.Task<ResponseType> GetAsync<ResponseType>(string uri, System.Threading.CancellationToken cancellationToken, TalvatroServerRequestConfig config = null)
            where ResponseType : class;

        /// <summary>
        /// Posts the asynchronous by using builder
        /// </summary>
        /// <typeparam name="ResponseType">The type of the esponse type.</typeparam>
        /// <typeparam name="RequestType">The type of the equest type.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="data">request data.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="config">The configuration.</param>
        /// <returns> Response data </returns>
        System.Threading.Tasks.Task<ResponseType> PostAsync<ResponseType, RequestType>(string uri, RequestType data, System.Threading.CancellationToken cancellationToken, TalvatroServerRequestConfig config = null)
           where ResponseType : class;

        /// <summary>
        /// Deletes the asynchronous by using builder
        /// </summary>
        /// <typeparam name="RequestType">The type of the equest type.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="data">request data</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="config">The configuration.</param>
        /// <returns></returns>
        System.Threading.Tasks.Task DeleteAsync<RequestType>(string uri, RequestType data, System.Threading.CancellationToken cancellationToken, TalvatroServerRequestConfig config = null)
           where RequestType : class;

        /// <summary>
        /// Puts the asynchronous .
        /// </summary>
        /// <typeparam name="RequestType">The type of the equest type.</typeparam>
        /// <typeparam name="ResponseType">The type of the esponse type.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="data">request data.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="config">The configuration.</param>
        /// <returns>Response data</returns>
        System.Threading.Tasks.Task<ResponseType> PutAsync<RequestType, ResponseType>(string uri, RequestType data, System.Threading.CancellationToken cancellationToken, TalvatroServerRequestConfig config = null)
        where ResponseType : class;

        /// <summary>
        /// Occurs when session considered as expired (refresh token mechanism is not working as expected)
        /// </summary>
        event System.EventHandler SessionExpired;

        /// <summary>
        /// Occurs when service considers that force logout is required
        /// </summary>
        event System.EventHandler ForceLogoutRequired;

        /// <summary>
        /// Occurs when refresh keys required. Subscriber should WIPE keys and fetch them again (DEK might have been changed)
        /// </summary>
        event System.EventHandler RefreshKeysRequired;
    }

    /// <summary>
    /// Provides the date and time information for the Talvatro server
    /// </summary>
    public interface ITalvatroServerDateTimeHelper
    {
        /// <summary>
        /// Gets the server time in UTC.
        /// </summary>
        /// <value>
        /// The server time in UTC.
        /// </value>
        System.DateTime ServerTimeUtc { get; }

        /// <summary>
        /// Gets the server time UTC milliseconds unix.
        /// </summary>
        /// <value>
        /// The server time UTC milliseconds unix.
        /// </value>
        long ServerTimeUtcMillisecondsUnix { get; set; }

        /// <summary>
        /// Gets the last server communication time.
        /// </summary>
        /// <value>
        /// The last server communication time.
        /// </value>
        System.DateTime LastServerCommunicationTimeUtc { get; }

        /// <summary>
        /// Converts the server time in local time.
        /// </summary>
        /// <param name="serverTime">The server time in Unix with milliseconds.</param>
        /// <returns>The server time in local time</returns>
        System.DateTime ToLocalUtc(long serverTime);
    }

    /// <summary>
    /// Provides the host for the Talvatro server
    /// </summary>
    public interface IHostProvider
    {
        /// <summary>
        /// Gets or sets the type of the environment.
        /// </summary>
        /// <value>
        /// The type of the environment.
        /// </value>
        EnvironmentType EnvironmentType { get; set; }

        /// <summary>
        /// Gets the host URL.
        /// </summary>
        /// <value>
        /// The host URL.
        /// </value>
        string HostUrl { get; }

        /// <summary>
        /// Gets the port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        int Port { get; }

        /// <summary>
        /// Gets a value indicating whether the host can be reached.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can be reached; otherwise, <c>false</c>.
        /// </value>
        bool CanBeReached { get; }
    }

    /// <summary>
    /// The server exception types
    /// </summary>
    public enum ServerExceptionType
    {
        /// <summary>
        /// The force logout
        /// </summary>
        ForceLogout,
        /// <summary>
        /// The session expired
        /// </summary>
        SessionExpired,
        /// <summary>
        /// The refresh keys
        /// </summary>
        RefreshKeys,
        /// <summary>
        /// The multiple users
        /// </summary>
        MultipleUsers,
        /// <summary>
        /// The firmware up to date
        /// </summary>
        FirmwareUpToDate,
        /// <summary>
        /// The wrong confirnation code
        /// </summary>
        WrongConfirnationCode,
        /// <summary>
        /// The firmware version is not supported
        /// </summary>
        UnsupportedFirmwareVersion,
        /// <summary>
        /// The none
        /// </summary>
        None
    }
}
