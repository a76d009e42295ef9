/*
 * Exceptions for failed server calls. One built from a ServerError classifies itself by the error
 * token and exposes the error's parameters through a typed accessor that does not throw.
 * FatalServerException marks errors that bypass TalvatroServer's handling.
 */
using System;

namespace GalsaNix.Services.Server
{
    public class ServerException : Exception
    {
        public ServerException() { }

        public ServerException(string message) : base(message)
        {
        }

        /// <summary>
        /// A null error yields an empty message, and ExceptionType then falls to None.
        /// </summary>
        internal ServerException(ServerError serverError) : base(serverError != null ? serverError.ErrorMessage : string.Empty)
        {
            ServerError = serverError;
        }

        private ServerError ServerError { get; }

        public ServerExceptionType ExceptionType
        {
            get
            {
                // A null ServerError or an unlisted token goes to default. The grouped tokens
                // below also map to None, so only six tokens yield another value.
                switch (ServerError?.ErrorToken)
                {
                    case "logout-now":
                        return ServerExceptionType.ForceLogout;
                    case "session-expired":
                        return ServerExceptionType.SessionExpired;
                    case "refresh-keys":
                        return ServerExceptionType.RefreshKeys;
                    case "multiple-user-account":
                        return ServerExceptionType.MultipleUsers;
                    case "firmware-up-to-date":
                        return ServerExceptionType.FirmwareUpToDate;
                    case "invalid-code":
                        return ServerExceptionType.WrongConfirnationCode;
                    case "missing-parameter":
                    case "invalid-parameter":
                    case "login-invalid-credentials":
                    case "update-mobile-software":
                        return ServerExceptionType.None;
                    default:
                        return ServerExceptionType.None;
                }
            }
        }

        /// <summary>
        /// Returns default(T) when there are no parameters, the index is out of range or the cast
        /// fails. A boxed long, for example, cannot be unboxed as int, so GetParameter&lt;int&gt;
        /// on it returns 0.
        /// </summary>
        public T GetParameter<T>(int index)
        {
            if (ServerError?.Parameters == null) { return default(T); }
            try
            {
                return (T)ServerError.Parameters[index];
            }
            catch
            {
                return default(T);
            }
        }
    }

    /// <summary>
    /// Rethrown by TalvatroServer as is, with no logging or events.
    /// </summary>
    public class FatalServerException : ServerException
    {
        public FatalServerException() { }
    }
}
