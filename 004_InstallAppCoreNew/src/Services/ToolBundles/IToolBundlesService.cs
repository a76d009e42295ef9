/*
 * Tells whether tool bundles should be shown and lists them per unit type, then reports or edits
 * the bundles used.
 */
using GalsaNix.Services.Models;
using InstallApp.CoreNew.ViewModels;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services.ToolBundles
{
    public interface IToolBundlesService
    {
        bool ShouldDisplayToolBundles { get; }
        /// <summary>
        /// The unit type is nullable in both lookups, so they can be called without a known type.
        /// </summary>
        bool HasToolBundlesFor(UnitType? unitType);
        IEnumerable<ToolBundleGroup> GetToolBundles(UnitType? unitType);
        Task ReportUsedBundlesAsync(int addressId, IEnumerable<ToolBundle> bundles, CancellationToken cancellationToken);
        Task EditUsedBundlesAsync(int commentId, IEnumerable<ToolBundle> bundles, CancellationToken cancellationToken);
    }
}
