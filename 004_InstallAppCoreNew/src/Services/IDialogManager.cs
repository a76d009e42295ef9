/*
 * The contract for user dialogs: messages, yes/no questions, text input, selections, tool bundle
 * choice, TX adjustment and special door instructions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalsaNix.Services.DoorProperties;
using InstallApp.CoreNew.ViewModels.AdjustTx;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;

namespace InstallApp.CoreNew.Services
{
    public interface IDialogManager
    {
        void ShowOkMessage(string content);
        void ShowDialogWithTitle(string content, string title);
        /// <summary>
        /// All three arguments default to empty strings, so the method can be called with none of
        /// them.
        /// </summary>
        Task<bool> ShowYesNoQuestionAsync(string title = "", string content = "", string okText = "");
        Task<string> ShowInputDialogAsync(string title, string content = "", string okText = "");
        /// <summary>
        /// Takes any number of objects as the choices and returns an object.
        /// </summary>
        Task<object> ShowSelectionAsync(string title, params object[] actions);
        Task<IEnumerable<ToolBundleViewModel>> ShowToolBundleSelectionAsync(string title, IEnumerable<ToolBundleGroupViewModel> tools);
        Task ShowAdjustTxDialogAsync(AdjustTxDialogViewModel viewModel);
        /// <summary>
        /// Takes a long mask together with the detailed door properties and an action type.
        /// </summary>
        Task<IEnumerable<UserDoorProperty>> ShowSpecialDoorInstructionsDialogAsync(long mask, List<DoorPropertyDetailed> properties, DoorActionType actionType);
        void ShowSpecialDoorInstructionPreviewAsync(DoorPropertyDetailed obj);
    }
}
