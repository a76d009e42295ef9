namespace GalsaNix.Services.Session
{
    /// <summary>
    /// Represents the session manager
    /// </summary>
    public interface ISessionManager
    {
        /// <summary>
        /// Gets or sets the session token.
        /// </summary>
        /// <value>
        /// The session token.
        /// </value>
        string SessionToken { get; set; }

        /// <summary>
        /// Gets a value indicating whether the session is alive (user has been logged in).
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is session alive; otherwise, <c>false</c>.
        /// </value>
        bool IsSessionAlive { get; }

        /// <summary>
        /// Saves the session token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="sessionLifeTime">The session life time.</param>
        void SaveSessionToken(string token, int sessionLifeTime);

        /// <summary>
        /// Removes the session token.
        /// </summary>
        void RemoveSessionToken();
    }
}
