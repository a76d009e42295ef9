/*
 * Base for the screens that edit a comment already saved in a job address history: it fixes the
 * navigation parameter type and exposes a save command that each subclass fills in through Save.
 */
using System;
using System.Windows.Input;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.CommentsAndQuestions;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using MvvmCross.Core.ViewModels;

namespace InstallApp.CoreNew.ViewModels.JobAddresses.History
{
    public abstract class EditCommentViewModel : BaseFullScreenViewModel
    {
        private CoreCommand _saveCommand;

        /// <summary>
        /// The history screen sends the job address with the comment to edit.
        /// </summary>
        protected override Type ParameterType => typeof(Tuple<InstallJobAddress, Comment>);

        /// <summary>
        /// Created on first access and reused; every execution calls the subclass's Save.
        /// </summary>
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new CoreCommand(Save));

        protected EditCommentViewModel(ILogService logService, IDialogManager dialogManager) : base(logService, dialogManager)
        {
        }

        protected abstract void Save();
    }

}
