/*
 * Backs a full-screen page titled and localized from the job list resources. Its Url joins the
 * host URL, a fixed page path and the current session token as a query parameter.
 */
using System.Resources;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.Jobs
{
    public class NewJobViewModel : BaseFullScreenViewModel
    {
        private readonly IHostProvider _hostProvider;
        private readonly ISessionManager _sessionManager;

        public NewJobViewModel(ILogService logService, IDialogManager dialogManager, ISessionManager sessionManager, IHostProvider hostProvider)
            : base(logService, dialogManager)
        {
            _hostProvider = hostProvider;
            _sessionManager = sessionManager;
        }

        public override string Title
        {
            get { return Strings.JobList.NewJobScreenTitle; }
        }

        protected override ResourceManager ResourceManager
        {
            get { return Strings.JobList.ResourceManager; }
        }

        public string Url
        {
            // Url is built on every read, so a session token changed in the session manager
            // appears the next time Url is read.
            get { return _hostProvider.HostUrl + "/locksmith/index.html?token=" + _sessionManager.SessionToken; }
        }
    }
}
