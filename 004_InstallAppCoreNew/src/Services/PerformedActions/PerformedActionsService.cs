/*
 * Turns a selection of performed actions into generic-question answers for the comments service.
 * GenerateActions offers one wrapper per enum value, with only OTHER allowed a comment. Reporting
 * and editing both wrap each selected action as a PerformedAction answer. They pass the OTHER
 * wrapper's comment as the answer text, so that comment is the only free text sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using InstallApp.CoreNew.Helpers;
using InstallApp.CoreNew.Services.CommentsAndQuestions;

namespace InstallApp.CoreNew.Services.PerformedActions
{
	public class PerformedActionWrapper
	{
		public PerformedAction PerformedAction { get; set; }
		public bool CanHaveComment { get; set; }
		public string Comment { get; set; }

		/// <summary>
		/// The comment is appended in parentheses only when the wrapper allows one and it is
		/// non-empty, e.g. OTHER with Comment "x" renders as its display name followed by " (x)".
		/// </summary>
		public override string ToString()
		{
			return PerformedAction.GetDisplayName() + (CanHaveComment && !string.IsNullOrEmpty(Comment) ? $" ({Comment})" : string.Empty);
		}
	}

	internal class PerformedActionsService : IPerformedActionsService
	{
		private readonly ICommentsAndQuestionsService _commentsAndQuestionsService;

		public PerformedActionsService(ICommentsAndQuestionsService commentsAndQuestionsService)
		{
			_commentsAndQuestionsService = commentsAndQuestionsService;
		}

		public Task ReportActionsTakenAsync(int addressId, IEnumerable<PerformedActionWrapper> actions, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			// A null or empty list completes at once without calling the service, so nothing is
			// reported.
			if (!(actions?.Any() ?? false))
			{
				return Task.FromResult<object>(null);
			}
			// Only the first OTHER entry's comment is used; if OTHER is not selected, the comment
			// passed on is null.
			var other = actions.FirstOrDefault(action => action.PerformedAction == PerformedAction.OTHER);

			var answers = actions.Select(action => new AnyObject {AnyObjectValueType = AnyObject.AnyObjectType.PerformedAction, Value = action.PerformedAction}).ToArray();
			return _commentsAndQuestionsService.AnswerGenericQuestionAsync(addressId, other?.Comment, answers, cancellationToken);
		}

		public Task EditActionsTakenAsync(int commentId, IEnumerable<PerformedActionWrapper> actions, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			// There is no empty check here, so an empty list still calls the edit with a
			// zero-length answer array.
			var other = actions.FirstOrDefault(action => action.PerformedAction == PerformedAction.OTHER);

			var answers = actions.Select(action => new AnyObject { AnyObjectValueType = AnyObject.AnyObjectType.PerformedAction, Value = action.PerformedAction }).ToArray();
			return _commentsAndQuestionsService.EditGenericQuestionAsync(commentId, other?.Comment, answers, cancellationToken);
		}

		public IEnumerable<PerformedActionWrapper> GenerateActions()
		{
			// One wrapper per declared PerformedAction value, with CanHaveComment true only for
			// OTHER and Comment left null.
			return Enum.GetValues(typeof(PerformedAction)).Cast<PerformedAction>()
				.Select(action => new PerformedActionWrapper { PerformedAction = action, CanHaveComment = action == PerformedAction.OTHER })
				.ToList();
		}
	}
}
