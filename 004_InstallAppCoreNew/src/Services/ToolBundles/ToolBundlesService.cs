/*
 * Keeps the tool bundle catalogue loaded from the server after login and answers which bundle
 * groups apply to a unit type. It also reports or edits the bundles used at an address as
 * generic-question answers. Login fetches the set with retries, resolves each group's bundle ids
 * to bundle objects and builds per-unit-type copies of the groups. Logout resets this shared state
 * and cancels a pending fetch. All lookups return nothing while the mobile config hides tool
 * bundles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Context;
using GalsaNix.Services.Login;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using InstallApp.CoreNew.Services.CommentsAndQuestions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GalsaNix.Utils;

namespace InstallApp.CoreNew.Services.ToolBundles
{
	public class ToolBundleGroup
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("bundles")]
		public string[] BundleIds { get; set; }

		[JsonIgnore]
		public List<ToolBundle> Bundles { get; set; }

		/// <summary>
		/// BundleIds is not copied, and each bundle's own Clone is used, so Bundles must already be
		/// resolved before cloning.
		/// </summary>
		public ToolBundleGroup Clone()
		{
			return new ToolBundleGroup
			{
				Id = Id,
				Description = Description,
				Bundles = Bundles.Select(bundle => bundle.Clone()).ToList()
			};
		}
	}

	/// <summary>
	/// Gives a unit type the ids of the bundles allowed for it; mappings without a Type are skipped
	/// when the per-type dictionary is built.
	/// </summary>
	public class ToolBundleMapping
	{
		[JsonProperty("type")]
		[JsonConverter(typeof(ExtendableEnumConverter))]
		public UnitType? Type { get; set; }

		[JsonProperty("bundles")]
		public string[] BundleIds { get; set; }

		[JsonIgnore]
		public List<ToolBundle> Bundles { get; set; }
	}

	public class ToolBundleSet
	{
		/// <summary>
		/// Empty lists mean lookups made before any download find no groups instead of null.
		/// </summary>
		public ToolBundleSet()
		{
			Bundles = new List<ToolBundle>();
			Groups = new List<ToolBundleGroup>();
			Mapping = new List<ToolBundleMapping>();
		}
		[JsonProperty("name")]
		public string Name { get; set; }
		[JsonProperty("bundles")]
		public List<ToolBundle> Bundles { get; set; }
		[JsonProperty("groups")]
		public List<ToolBundleGroup> Groups { get; set; }
		[JsonProperty("mapping")]
		public List<ToolBundleMapping> Mapping { get; set; }
	}

	internal class ToolBundlesService : IToolBundlesService
	{
		private readonly IAppContext _appContext;
		private readonly ICommentsAndQuestionsService _commentsAndQuestionsService;
		private readonly ITalvatroServer _talvatroServer;

		/// <summary>
		/// Made anew at each login and cancelled at logout to end the download retry loop.
		/// </summary>
		private CancellationTokenSource _cts;
		private ToolBundleSet _toolBundleSet = new ToolBundleSet();
		/// <summary>
		/// Filled after a successful download; it stays empty before then and is reset at logout.
		/// </summary>
		private Dictionary<UnitType, IEnumerable<ToolBundleGroup>> _unitsDictionary = new Dictionary<UnitType, IEnumerable<ToolBundleGroup>>();

		public ToolBundlesService(ILoginService loginService, IAppContext appContext, ICommentsAndQuestionsService commentsAndQuestionsService, ITalvatroServer talvatroServer)
		{
			_appContext = appContext;
			_commentsAndQuestionsService = commentsAndQuestionsService;
			_talvatroServer = talvatroServer;

			loginService.LoggedIn += LoginService_LoggedIn;
			loginService.LoggedOut += LoginService_LoggedOut;
		}

		public Task ReportUsedBundlesAsync(int addressId, IEnumerable<ToolBundle> bundles, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			// A null or empty list returns a completed task without calling the service.
			if (!(bundles?.Any() ?? false))
			{
				return Task.FromResult<object>(null);
			}

			var answers = bundles.Select(bundle => new AnyObject
			{
				AnyObjectValueType = AnyObject.AnyObjectType.ToolBundle,
				Value = bundle
			});
			return _commentsAndQuestionsService.AnswerGenericQuestionAsync(addressId, string.Empty, answers, cancellationToken);
		}

		public Task EditUsedBundlesAsync(int commentId, IEnumerable<ToolBundle> bundles, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();

			// With a null list, null answers are passed to the edit call instead of returning
			// early.
			var answers = bundles?.Select(bundle => new AnyObject
			{
				AnyObjectValueType = AnyObject.AnyObjectType.ToolBundle,
				Value = bundle
			});
			return _commentsAndQuestionsService.EditGenericQuestionAsync(commentId, string.Empty, answers, cancellationToken);
		}

		public bool ShouldDisplayToolBundles => _appContext.MobileConfig.ShowToolBundles;

		public bool HasToolBundlesFor(UnitType? unitType)
		{
			if (!ShouldDisplayToolBundles)
			{
				return false;
			}

			// Without a type, the result is true when any group holds at least one resolved
			// bundle. With a type, it is true whenever a mapping exists, even if all of that
			// mapping's groups are empty.
			if (!unitType.HasValue && _toolBundleSet.Groups.SelectMany(group => group.Bundles).Any())
			{
				return true;
			}
			if (!unitType.HasValue)
			{
				return false;
			}
			return _unitsDictionary.ContainsKey(unitType.Value);
		}

		public IEnumerable<ToolBundleGroup> GetToolBundles(UnitType? unitType)
		{
			if (!ShouldDisplayToolBundles)
			{
				return new ToolBundleGroup[0];
			}

			// With no type, or a type that has no mapping, every group is returned. Each group is
			// cloned so that callers get new lists rather than the cached ones.
			var groups = (unitType.HasValue && _unitsDictionary.ContainsKey(unitType.Value))
				? _unitsDictionary[unitType.Value]
				: _toolBundleSet.Groups;

			return groups.Select(group => group.Clone());
		}

		private void LoginService_LoggedOut(object sender, LogoutEventArgs e)
		{
			// New empty containers replace the cached data, so lookups after logout see nothing
			// until the next load.
			_unitsDictionary = new Dictionary<UnitType, IEnumerable<ToolBundleGroup>>();
			_toolBundleSet = new ToolBundleSet();
			_cts?.Cancel();
		}

		private async void LoginService_LoggedIn(object sender, EventArgs e)
		{
			// If bundles are hidden at login, nothing is loaded until a later login.
			if (!ShouldDisplayToolBundles)
			{
				return;
			}

			_cts = new CancellationTokenSource();
			// Any failure other than cancellation waits 5 seconds and retries until the fetch
			// succeeds; cancellation returns without changing state.
			while (true)
			{
				try
				{
					_toolBundleSet = await _talvatroServer.GetAsync<ToolBundleSet>("/locksmith/toolbundleset", _cts.Token);
					break;
				}
				catch (OperationCanceledException)
				{
					return;
				}
				catch (Exception)
				{
					await Task.Delay(5000);
				}
			}

			// A null response becomes an empty set so the steps below find empty lists.
			_toolBundleSet = _toolBundleSet ?? new ToolBundleSet();
			foreach (var group in _toolBundleSet.Groups)
			{
				// Ids are resolved in the group's own order, and ids with no matching bundle are
				// dropped.
				group.Bundles = group.BundleIds
					.Select(id => _toolBundleSet.Bundles.FirstOrDefault(bundle => bundle.Id == id))
					.Where(bundle => bundle != null)
					.ToList();
			}

			// For each typed mapping, every group is copied, keeping only bundles whose id is in
			// that mapping. E.g. groups A{1,2} and B{3} with mapping ids {2} give A{2} and an
			// empty B, so empty groups remain. ToDictionary throws if two mappings share a type.
			_unitsDictionary = _toolBundleSet.Mapping
				.Where(mapping => mapping.Type.HasValue)
				.ToDictionary(mapping => mapping.Type.Value, mapping => _toolBundleSet.Groups.Select(group => new ToolBundleGroup
				{
					Id = group.Id,
					Description = group.Description,
					Bundles = group.Bundles == null
						? new List<ToolBundle>()
						: group.Bundles
							.Where(bundle => mapping.BundleIds.Contains(bundle.Id))
							.Select(bundle => bundle)
							.ToList()
				}).ToArray().AsEnumerable());
		}
	}
}
