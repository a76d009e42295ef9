/*
 * Keeps the current user's unit keys, loading them from the server at "/units/keys" and loading
 * them again when the first key's major command runs out. Logging in, a server refresh request or
 * RetrieveKeys each start a new load cycle, which first cancels any running one through the shared
 * token source. Logging out clears the keys and cancels the cycle. When a load fails, the service
 * subscribes to the log service's LogsSuccessfullySent event and retries after the next successful
 * log upload. KeysUpdated reports each load's result, and adding a handler raises the last result
 * again.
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
using GalsaNix.Services.ServerLogs;
using GalsaNix.TalvatroUnitProtocol.Services;

namespace GalsaNix.Services.Keys
{
	internal class KeysService : IKeysService
	{
		const string Tag = "KeysService";
		readonly IAppContext AppContext;
		readonly ITalvatroServer TalvatroServer;
		readonly ITalvatroServerDateTimeHelper TalvatroServerDateTimeHelper;
		readonly ITalvatroServerLogService TalvatroServerLogService;
		readonly ILoginService LoginService;
		readonly ILogService LogService;
		readonly ISupportedCommandsManager SupportedCommandsManager;

		/// <summary>
		/// Token for the running cycle. StartGettingKeys replaces it and StopReceivingKeys cancels
		/// it.
		/// </summary>
		CancellationTokenSource getKeysTaskCancellationTokenSource;

		List<UnitKey> keys = new List<UnitKey>();
		/// <summary>
		/// Retry handler while it is subscribed to LogsSuccessfullySent. Null means not subscribed,
		/// which stops it being added twice.
		/// </summary>
		EventHandler logsSuccessfullySent;
		object objectLock = new object();
		bool shouldReceiveKeys;

		/// <summary>
		/// Last result passed to KeysUpdated, replayed when a handler is added. It is null before
		/// the first load and after logout.
		/// </summary>
		bool? lastKeysUpdatedResult;

		public KeysService(ITalvatroServer talvatroServer, ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper, IAppContext appContext, ILoginService loginService, ILogService logService, ITalvatroServerLogService talvatroServerLogService, ISupportedCommandsManager supportedCommandsManager)
		{
			TalvatroServer = talvatroServer;
			AppContext = appContext;
			LogService = logService;
			TalvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
			TalvatroServerLogService = talvatroServerLogService;
			SupportedCommandsManager = supportedCommandsManager;
			LoginService = loginService;
			// Going through the property subscribes to the login and logout events.
			ShouldReceiveKeys = true;

			TalvatroServer.RefreshKeysRequired += TalvatroServerRefreshKeysRequired;
		}

		public IEnumerable<UnitKey> Keys
		{
			// Returns an array snapshot, so callers never enumerate the live list while it is
			// being replaced.
			get { return keys.ToArray(); }
			set
			{
				// A null value becomes an empty list. Every assignment reports success through
				// KeysUpdated.
				keys = value != null ? value.ToList() : new List<UnitKey>();
				OnKeysUpdated(true);
			}
		}

		public IEnumerable<UnitKey> CurrentlyValidKeys
		{
			get
			{
				// A key counts when at least one of its major commands is inside its
				// ValidFrom..ValidTo window at the current server time.
				return Keys.Where(key => key.Commands.Any(command => command.IsMajorCommand && IsCommandValid(command)));
			}
		}

		event EventHandler<bool> keysUpdated;

		public event EventHandler<bool> KeysUpdated
		{
			add 
			{ 
				lock(objectLock)
				{
					keysUpdated += value;
				}

			// The replay runs outside the lock and invokes every attached handler, not only the
			// one just added.
			if(lastKeysUpdatedResult != null)
				OnKeysUpdated((bool)lastKeysUpdatedResult);
			}
			remove 
			{ 
				lock(objectLock)
				{
					keysUpdated -= value;
				}
			} 
		}

		public bool ShouldReceiveKeys
		{
			get { return shouldReceiveKeys; }
			set
			{
				shouldReceiveKeys = value;
				if (shouldReceiveKeys)
				{
					LoginService.LoggedIn += LoginServiceLoggedIn;
					LoginService.LoggedOut += LoginServiceLoggedOut;
				}
				else
				{
					LoginService.LoggedIn -= LoginServiceLoggedIn;
					LoginService.LoggedOut -= LoginServiceLoggedOut;
				}
			}
		}

		public void RetrieveKeys()
		{
			LogService.Log(Tag, "ForceKeysUpdate");
			StartGettingKeys();
		}

		void LoginServiceLoggedIn(object sender, EventArgs e)
		{
			StartGettingKeys();
		}

		void LoginServiceLoggedOut(object sender, LogoutEventArgs e)
		{
			// Keys are reset without raising KeysUpdated. Clearing the last result stops a stale
			// replay to later subscribers.
			keys = new List<UnitKey>();
			lastKeysUpdatedResult = null;
			StopReceivingKeys();
		}

		void TalvatroServerRefreshKeysRequired(object sender, EventArgs e)
		{
			LogService.Log(Tag, "TalvatroServerRefreshKeysRequired");
			StartGettingKeys();
		}

		void StartGettingKeys()
		{
			LogService.Log(Tag, "StartGettingKeys");
			// The previous loop exits at its next cancellation check or delay, so only one cycle
			// keeps loading.
			StopReceivingKeys();
			// A fresh load is starting, so any pending retry on log upload is dropped.
			if(logsSuccessfullySent != null)
			{
				TalvatroServerLogService.LogsSuccessfullySent -= logsSuccessfullySent;
				logsSuccessfullySent = null;
			}
			getKeysTaskCancellationTokenSource = new CancellationTokenSource();
			// Not awaited. The cycle runs on its own and ends only through its token.
			ExecuteCycleAsync(getKeysTaskCancellationTokenSource.Token);
		}

		void StopReceivingKeys()
		{
			if(getKeysTaskCancellationTokenSource != null)
				getKeysTaskCancellationTokenSource.Cancel();
		}

		/// <summary>
		/// Each round loads keys, sleeps until the earliest expiry, then loads again. The outer
		/// catch swallows the cancellation that ends the loop.
		/// </summary>
		async Task ExecuteCycleAsync(CancellationToken cancellationToken)
		{
			try
			{
				while (true)
				{
					cancellationToken.ThrowIfCancellationRequested();
					// Stays 0 when loading throws, so a failed round ends the cycle.
					var minExpirationPeriod = 0;
					try
					{
						await LoadKeysAsync(cancellationToken).ConfigureAwait(false);
						minExpirationPeriod = MinExpirationPeriod();

						if(logsSuccessfullySent != null)
						{
							TalvatroServerLogService.LogsSuccessfullySent -= logsSuccessfullySent;
							logsSuccessfullySent = null;
						}
					}
					catch 
					{
						// Load failed, so retry once logs reach the server. The null check
						// subscribes the handler only once.
						if(logsSuccessfullySent == null)
						{
							logsSuccessfullySent = TalvatroServerLogService_LogsSuccessfullySent;
							TalvatroServerLogService.LogsSuccessfullySent += logsSuccessfullySent;
						}
					}
					// A zero period means a failure or no key with a major command. Cancelling its
					// own token makes the check below end the loop instead of spinning.
					if (minExpirationPeriod == 0)
					{
						StopReceivingKeys();
					}
					cancellationToken.ThrowIfCancellationRequested();
					LogService.Log(Tag, "Sleeping for {0}", TimeSpan.FromMilliseconds(minExpirationPeriod));
					await Task.Delay(minExpirationPeriod, cancellationToken).ConfigureAwait(false);
				}
			}
			catch
			{
			}
		}

		void TalvatroServerLogService_LogsSuccessfullySent(object sender, EventArgs e)
		{
			// No retry while a logout is in progress.
			if(!LoginService.IsLoggingOut)
			RetrieveKeys();
		}

		async Task LoadKeysAsync(CancellationToken cancellationToken)
		{
			try
			{
				cancellationToken.ThrowIfCancellationRequested();
				var response = await TalvatroServer.GetAsync<KeysResponse>("/units/keys", cancellationToken).ConfigureAwait(false);
				// A zero or negative scan interval falls back to 3000.
				AppContext.LEScanInterval = response.ScanInterval <= 0 ? 3000 : response.ScanInterval;

				foreach (var key in response.Keys)
				{
					// Drops commands whose type is not supported, before anything counts or stores
					// them.
					key.Commands = key.Commands.Where(command => SupportedCommandsManager.IsCommandSupported(command.CommandType)).ToArray();
				}
				// Goes through the setter, which raises KeysUpdated(true).
				Keys = response.Keys.ToArray();
				try
				{
					// A failure to record this entry is ignored so it cannot fail the load.
					TalvatroServerLogService.AddLog(32, string.Format("Keys received: {0}", Keys.Count()), null);
				}
				catch
				{ }
			}
			catch (OperationCanceledException ex)
			{
				LogService.LogException(Tag, ex);
			}
			catch (Exception ex)
			{
				LogService.LogException(Tag, ex);
				// On error, keeps only the keys that still have a currently valid major command
				// and reports false. Rethrowing lets ExecuteCycleAsync arm the retry.
				keys.RemoveAll(key => key.Commands.All(command => !command.IsMajorCommand || !IsCommandValid(command)));
				OnKeysUpdated(false);
				throw;
			}

		}

		/// <summary>
		/// For each key, takes its major command with the latest ValidTo, then the earliest of
		/// those. Example: key A's commands end in 10 and 30 minutes and key B's in 20, so the
		/// result is 20 minutes, 1200000 ms. The value is capped at int.MaxValue, and 0 means no
		/// key has a major command.
		/// </summary>
		int MinExpirationPeriod()
		{
			var talvatroServerCommand = Keys.Select(key => key.Commands.Where(command => command.IsMajorCommand).OrderByDescending(command => command.ValidTo).FirstOrDefault())
										 .Where(command => command != null)
										 .OrderBy(command => command.ValidTo)
										 .FirstOrDefault();
			if (talvatroServerCommand != null)
				return (int)Math.Min((TalvatroServerDateTimeHelper.ToLocalUtc(talvatroServerCommand.ValidTo) - DateTime.UtcNow).TotalMilliseconds, int.MaxValue);

			return 0;
		}

		void OnKeysUpdated(bool success)
		{
			lastKeysUpdatedResult = success;
			if (keysUpdated != null)
				keysUpdated(this, success);
		}

		bool IsCommandValid(TalvatroServerCommand command)
		{
			// Compares server time in Unix milliseconds with ValidFrom and ValidTo, inclusive at
			// both ends.
			var serverTimeUtcNow = TalvatroServerDateTimeHelper.ServerTimeUtcMillisecondsUnix;
			return serverTimeUtcNow >= command.ValidFrom && serverTimeUtcNow <= command.ValidTo;
		}
	}
}
