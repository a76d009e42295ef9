/*
 * Stores access log records in local storage and uploads the current user's records to the server
 * in batches of 50. Logging in, or a session already alive at construction, starts a background
 * loop. The loop sends, then waits AeDumpLogtime milliseconds, or 180000 when that is 0. Logout
 * cancels the loop, and a pre-logout task sends pending records first. A send that empties the
 * queue without error raises LogsSuccessfullySent, which KeysService uses to retry loading keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Context;
using GalsaNix.Services.Login;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using GalsaNix.Services.Storage;
using SQLite;

namespace GalsaNix.Services.ServerLogs
{
	/// <summary>
	/// One stored record. Date holds server time in Unix milliseconds, and UserId limits uploads to
	/// the user who logged it.
	/// </summary>
	class AccessLogModel : IStorageModel
	{
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public string BluetoothAddress { get; set; }

		public string Message { get; set; }

		public int Type { get; set; }

		public long Date { get; set; }

		public int UserId { get; set; }

		public override string ToString()
		{
			return string.Format("Log record {0} : {1} {2} {3}", Date, Type, Message, BluetoothAddress);
		}
	}

	class TalvatroServerLogService : ITalvatroServerLogService
	{
		const string Tag = "TalvatroServerLogService";
		const int ServerLogLimit = 50; 
		readonly IAppContext AppContex;
		readonly ITalvatroServer TalvatroServer;
		readonly ITalvatroServerDateTimeHelper TalvatroServerDateTimeHelper;
		readonly ILogService LogService;
		readonly IPhoneStorageService PhoneStorageService;
		/// <summary>
		/// Shared by the periodic loop and the pre-logout send. Replacing it cancels whichever is
		/// running.
		/// </summary>
		CancellationTokenSource reportLogsToServerTaksCancellationTokenSource;

		const int DefaultTimeBetweenSendingLogsToServer = 180000;
        
		public ISessionManager SessionManager { get; private set; }

		public TalvatroServerLogService(IAppContext appContext, ITalvatroServer talvatroServer, ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper, ILoginService loginService, ILogService logService, IPhoneStorageService phoneStorageService, ISessionManager sessionManager)
		{
			PhoneStorageService = phoneStorageService;
			AppContex = appContext;
			TalvatroServer = talvatroServer;
			TalvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
			LogService = logService;
			SessionManager = sessionManager;
			loginService.LoggedIn += LoginService_LoggedIn;
			loginService.LoggedOut += LoginService_LoggedOut;

			// Starts the loop at once instead of waiting for a LoggedIn event.
			if (sessionManager.IsSessionAlive)
			{
				LoginService_LoggedIn(null, null);
			}
			loginService.PreLogoutTasks.Add(LoginService_PreLogout);
		}

		public event EventHandler LogsSuccessfullySent;

		public void AddLog(int type, string message, string bluetoothAddress)
		{
			PhoneStorageService.Add(new AccessLogModel
			{
				BluetoothAddress = bluetoothAddress, Type = type, Message = message, Date = TalvatroServerDateTimeHelper.ServerTimeUtcMillisecondsUnix, UserId = AppContex.UserId
			});
		}

		public void AddFailLog(int type, string bluetoothAddress)
		{
            // Stores an empty message.
            AddFailLog(type, bluetoothAddress, string.Empty);
		}

		public void AddFailLog(int type, string bluetoothAddress, string message)
		{
			// Failure records are stored with the type offset by 100, so type 5 is stored as 105.
			PhoneStorageService.Add(new AccessLogModel { BluetoothAddress = bluetoothAddress, Type = type + 100, Message = message, Date = TalvatroServerDateTimeHelper.ServerTimeUtcMillisecondsUnix, UserId = AppContex.UserId });
		}

		public void AddFailLog(long type, string bluetoothAddress, string message)
		{
			// The type is cast to int and stored as by the overload above.
			AddFailLog((int)type, bluetoothAddress, message);
		}

		async Task LoginService_PreLogout()
		{
			// Cancels the periodic loop and makes one final send with a fresh token. The loop is
			// not restarted here.
			reportLogsToServerTaksCancellationTokenSource = RefreshCancellationTokenSource(reportLogsToServerTaksCancellationTokenSource);
			await SendLogs(reportLogsToServerTaksCancellationTokenSource.Token);
		}

		void LoginService_LoggedOut(object sender, LogoutEventArgs e)
		{
			StopSendingLogsToServer();
		}

		void LoginService_LoggedIn(object sender, EventArgs e)
		{
			StartSendingLogsToServer();
		}

		void OnLogsSuccessfullySent()
		{
			if (LogsSuccessfullySent != null)
				LogsSuccessfullySent(this, EventArgs.Empty);
		}

		void StartSendingLogsToServer()
		{
			LogService.Log(Tag, "StartSendingLogsToServer");
			reportLogsToServerTaksCancellationTokenSource = RefreshCancellationTokenSource(reportLogsToServerTaksCancellationTokenSource);
			var token = reportLogsToServerTaksCancellationTokenSource.Token;

			// The async lambda makes StartNew return a nested task that nobody awaits. The loop
			// ends when the token is cancelled.
			Task.Factory.StartNew(async () =>
			{
				while (true)
				{
					token.ThrowIfCancellationRequested();
					await SendLogs(token).ConfigureAwait(false);
					token.ThrowIfCancellationRequested();
                    // A configured value of 0 means the 180000 ms default.
                    var timeBetweenLogRequests = (AppContex.MobileConfig.AeDumpLogtime != 0) ? AppContex.MobileConfig.AeDumpLogtime : DefaultTimeBetweenSendingLogsToServer;
					LogService.Log(Tag, "Sleeping for {0} milliseconds", timeBetweenLogRequests);
					await Task.Delay(timeBetweenLogRequests, token).ConfigureAwait(false);
				}
			}, token, TaskCreationOptions.None, TaskScheduler.Default);
		}

		/// <summary>
		/// Returns the server's timestamp for the unit, truncated to long, so "123.9" gives 123. An
		/// empty reply, a reply that won't parse, cancellation or any error gives null.
		/// </summary>
		public async Task<long?> FindLastKnownUnitLogTimestamp(string bluetoothAddress, CancellationToken token)
		{
			try
			{
				token.ThrowIfCancellationRequested();
				var result = await TalvatroServer.PostAsync<string, string>("/units/lastaccesslogtimestamp", bluetoothAddress, token).ConfigureAwait(false);
				token.ThrowIfCancellationRequested();
				if (string.IsNullOrEmpty(result))
				{
					return null;
				}
				try
				{
					return (long)Convert.ToDouble(result);
				}
				catch
				{
					return null;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Posts batches until storage holds no records for the current user. The first batch is
		/// posted even if it is empty. Errors are logged and swallowed, the event is skipped and
		/// unsent records stay stored for the next run.
		/// </summary>
		public async Task SendLogs(CancellationToken token)
		{
			LogService.Log(Tag, "Sending logs to server...");
			try
			{
				var accessLogsForSending = AccessLogsForSending();
				do
				{
					token.ThrowIfCancellationRequested();
					await TalvatroServer.PostAsync<object, List<AccessLog>>("/users/accesslogs", accessLogsForSending, token).ConfigureAwait(false);
					// Records are deleted only after the post returns, so a failed post leaves
					// them for a later attempt.
					PhoneStorageService.Delete<AccessLogModel>(accessLogsForSending.Select(al => al.Id).ToList());
					token.ThrowIfCancellationRequested();
					accessLogsForSending = AccessLogsForSending();
				} while (accessLogsForSending.Any());
				OnLogsSuccessfullySent();
			}
			catch (Exception ex)
			{
				LogService.LogException(Tag, ex);
			}
		}

		private List<AccessLog> AccessLogsForSending()
		{
			// Filters stored records to the current UserId and takes the first 50. Id is kept so
			// the same rows can be deleted after upload.
			return PhoneStorageService.GetList<AccessLogModel>().Where(al => al.UserId == AppContex.UserId).Take(ServerLogLimit).Select(al => new AccessLog { BluetoothAddress = al.BluetoothAddress, Date = al.Date, Message = al.Message, Type = al.Type, Id = al.Id }).ToList();
		}

		void StopSendingLogsToServer()
		{
			LogService.Log(Tag, "StopSendingLogsToServer");
			if(reportLogsToServerTaksCancellationTokenSource != null)
				reportLogsToServerTaksCancellationTokenSource.Cancel();
		}

		/// <summary>
		/// Cancels the old source, if any, and returns a new one for the caller to store.
		/// </summary>
		static CancellationTokenSource RefreshCancellationTokenSource(CancellationTokenSource cancellationTokenSource)
		{
			if(cancellationTokenSource != null)
				cancellationTokenSource.Cancel();
			
			return new CancellationTokenSource();
		}
	}
}
