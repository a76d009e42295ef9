/*
 * Holds the session token and its lifetime in minutes, caching both in memory and loading them
 * lazily from phone storage on first read. SaveSessionToken and RemoveSessionToken update memory
 * and storage together. IsSessionAlive combines the token with the time of the last server
 * contact, so a session ends once that much time has passed without contact.
 */
using System;
using GalsaNix.Services.Server;
using GalsaNix.Services.Storage;
using Ninject;

namespace GalsaNix.Services.Session
{
    internal class SessionManager : ISessionManager
    {
        private readonly ITalvatroServerDateTimeHelper TalvatroServerDateTimeHelper;

        private readonly IPhoneStorageService PhoneStorageService;
        private readonly String SessionLifeTimeKey = "SessionLifeTimeKey";
        private readonly String SessionTokenKey = "SessionTokenKey";
        private String sessionToken;
        /// <summary>
        /// -1 marks a value not yet read from storage; any other value, including 0 after
        /// RemoveSessionToken, is used without reading storage again.
        /// </summary>
        private int sessionLifeTime = -1;

        public SessionManager(
            IPhoneStorageService phoneStorageService,
            ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper)
        {
            PhoneStorageService = phoneStorageService;
            TalvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
        }

        public int SessionLifeTime
        {
            get
            {
                if (sessionLifeTime == -1)
                {
                    sessionLifeTime = PhoneStorageService.ReadSetting<int>(SessionLifeTimeKey);
                }
                return sessionLifeTime;
            }
            set { sessionLifeTime = value; }
        }

        public string SessionToken
        {
            get
            {
                // Unlike the lifetime, an empty token triggers a storage read on every access,
                // including after RemoveSessionToken has cleared it.
                if (String.IsNullOrEmpty(sessionToken))
                {
                    sessionToken = PhoneStorageService.ReadSetting<String>(SessionTokenKey);
                }
                return sessionToken;
            }
            set { sessionToken = value; }
        }

        public void SaveSessionToken(String token, int sessionLifeTime)
        {
            SessionToken = token;
            SessionLifeTime = sessionLifeTime;
            PhoneStorageService.SaveSetting(SessionTokenKey, token);
            PhoneStorageService.SaveSetting(SessionLifeTimeKey, sessionLifeTime);
        }

        public void RemoveSessionToken()
        {
            SessionToken = string.Empty;
            SessionLifeTime = 0;
            PhoneStorageService.RemoveSetting(SessionTokenKey);
            PhoneStorageService.RemoveSetting(SessionLifeTimeKey);
        }

        public bool IsSessionAlive
        {
            get
            {
                // The lifetime counts in minutes from the last server contact: with 30 minutes and
                // a last contact at 10:00 UTC, the session is alive until just before 10:30 UTC.
                return !String.IsNullOrEmpty(SessionToken) &&
                       (TalvatroServerDateTimeHelper.LastServerCommunicationTimeUtc + new TimeSpan(0, SessionLifeTime, 0) > DateTime.UtcNow);
            }
        }
    }
}
