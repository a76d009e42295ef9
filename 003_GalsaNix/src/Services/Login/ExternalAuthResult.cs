namespace GalsaNix.Services.Login
{
    /// <summary>
    /// What the external sign-in page gave back: a token, or an error with its description.
    /// </summary>
    public class ExternalAuthResult
    {
        public ExternalAuthResult(string token, string error, string errorDescription, string errorToken)
        {
            Token = token;
            Error = error;
            ErrorDescription = errorDescription;
            ErrorToken = errorToken;
        }

        public string Token { get; }

        public string Error { get; }

        public string ErrorDescription { get; }

        public string ErrorToken { get; }
    }
}
