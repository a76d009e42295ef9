/*
 * Kinds of server error that ServerException derives from the server's error token.
 */
#region


#endregion

namespace GalsaNix.Services.Server
{
	public enum ServerExceptionType
	{
		None,
		LoginInvalidCredentials,
		ForceLogout,
		SessionExpired,
		RefreshKeys,
		MultipleUsers,
		FirmwareUpToDate,
		WrongConfirnationCode
	}
}
