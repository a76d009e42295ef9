/*
 * Base for full-screen view models, adding a Title that stays empty unless a subclass overrides
 * it.
 */
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels
{
    public abstract class BaseFullScreenViewModel : BaseViewModel
    {
        protected BaseFullScreenViewModel(ILogService logService, IDialogManager dialogManager) : base(logService, dialogManager)
        {
        }

        public virtual string Title => string.Empty;
    }
}
