/*
 * Reports performed actions by address, edits them by comment id, and generates the list of
 * actions.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services.PerformedActions
{
    public interface IPerformedActionsService
    {
        Task ReportActionsTakenAsync(int addressId, IEnumerable<PerformedActionWrapper> actions, CancellationToken cancellationToken);
        Task EditActionsTakenAsync(int commentId, IEnumerable<PerformedActionWrapper> actions, CancellationToken cancellationToken);
        IEnumerable<PerformedActionWrapper> GenerateActions();
    }
}
