/*
 * Shows Android dialogs, toasts and full-screen popups for shared view-model code and turns each
 * user answer into a Task by completing a TaskCompletionSource from button, item or dismiss
 * callbacks. Every dialog is built on the Context supplied by the context provider, and the bound
 * views are inflated through an MvvmCross binding context. The door-instruction flow decodes a bit
 * mask and shows one popup per matching property, in order. Each popup waits for the previous one
 * to finish. It also writes each opt-out choice back through the door-properties service.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using InstallApp.CoreNew;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels.AdjustTx;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using InstallApp.Droid.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using InstallApp.CoreNew.Helpers;
using Strings = InstallApp.CoreNew.Strings;
using AndroidPhoneSpecifics.PhoneMisc;
using GalsaNix.Services.FileSystem;
using GalsaNix.Services.Server;
using System.IO;
using GalsaNix.Services.DoorProperties;

namespace InstallApp.Droid.Services
{
    class DialogManager : IDialogManager
    {
        private readonly IContextProvider _contextProvider;
        private readonly IHostProvider _hostProvider;
        private readonly IFileSystemManager _fileSystemManager;
        private readonly ITalvatroServerDateTimeHelper _talvatroServerDateTimeHelper;
        private readonly IDoorPropertiesService _doorPropertiesService;
        private readonly GalsaNix.Services.Storage.ISettingsManager _settingsManager;

        /// <summary>
        /// Hold the binding context and inflated view of the most recent adjust-TX dialog; each
        /// call to ShowAdjustTxDialogAsync overwrites them.
        /// </summary>
        MvxAndroidBindingContext bindingContext;
        View adjustTxDialogView;
        /// <summary>
        /// Remembers the last yes/no dialog so that a new question can dismiss one that is still
        /// open.
        /// </summary>
        AlertDialog yesNoDialog;

        public DialogManager(
            IContextProvider contextProvider,
            IHostProvider hostProvider,
            IFileSystemManager fileSystemManager,
            ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper,
            IDoorPropertiesService doorPropertiesService,
            GalsaNix.Services.Storage.ISettingsManager settingsManager
        )
        {
            _contextProvider = contextProvider;
            _hostProvider = hostProvider;
            _fileSystemManager = fileSystemManager;
            _talvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
            _doorPropertiesService = doorPropertiesService;
            _settingsManager = settingsManager;
        }

        /// <summary>
        /// Resolves to the edited text on OK or to null on Cancel; the dialog can't be closed by
        /// back or outside touches because it is not cancelable.
        /// </summary>
        public Task<string> ShowInputDialogAsync(string title, string content = "", string okText = "")
        {
            var textView = new EditText(_contextProvider.Context) { Text = content };

            var tcs = new TaskCompletionSource<string>();
            EventHandler<DialogClickEventArgs> onPositive = (s, e) =>
            {
                tcs.TrySetResult(textView.Text);
            };

            EventHandler<DialogClickEventArgs> onNegative = (s, e) =>
            {
                tcs.TrySetResult(null);
            };


            var dialog = new AlertDialog.Builder(_contextProvider.Context)
                .SetTitle(title)
                .SetView(textView)
                .SetCancelable(false)
                .SetPositiveButton(!string.IsNullOrEmpty(okText) ? okText : Strings.Shared.Ok, onPositive)
                .SetNegativeButton(Strings.Shared.Cancel, onNegative)
                .Create();

            // Re-evaluates on every edit so OK is enabled only while the text is non-empty.
            textView.TextChanged += (s, e) =>
            {
                dialog.GetButton((int)DialogButtonType.Positive).Enabled = textView.Text.Length > 0;
            };

            dialog.Show();
            // Dialog buttons exist only after Show, so the initial disable happens here; even
            // prefilled content leaves OK disabled until the text changes.
            dialog.GetButton((int)DialogButtonType.Positive).Enabled = false;

            return tcs.Task;
        }

        /// <summary>
        /// Posts to the main looper's Handler so the toast is created on the UI thread whichever
        /// thread calls this.
        /// </summary>
        public void ShowOkMessage(string content)
        {
            new Handler(Looper.MainLooper).Post(new ShowToastRunnable(content, _contextProvider));
        }

        /// <summary>
        /// Resolves true on OK and false on Cancel or on any dismissal.
        /// </summary>
        public Task<bool> ShowYesNoQuestionAsync(string title = "", string content = "", string okText = "")
        {
            var tcs = new TaskCompletionSource<bool>();
            EventHandler<DialogClickEventArgs> onPositive = (s, e) =>
            {
                tcs.TrySetResult(true);
            };

            EventHandler<DialogClickEventArgs> onNegative = (s, e) =>
            {
                tcs.TrySetResult(false);
            };

            // Dismissing the earlier dialog fires its DismissEvent, which completes that earlier
            // call's task with false.
            if (yesNoDialog != null && yesNoDialog.IsShowing)
            {
                yesNoDialog.Dismiss();
            }

            yesNoDialog = new AlertDialog.Builder(_contextProvider.Context)
                .SetTitle(title)
                .SetMessage(content)
                .SetCancelable(false)
                .SetPositiveButton(!string.IsNullOrEmpty(okText) ? okText : Strings.Shared.Ok, onPositive)
                .SetNegativeButton(Strings.Shared.Cancel, onNegative)
                .Show();
            // TrySetResult ignores calls after the first, so a button's result is kept even if
            // this handler runs later.
            yesNoDialog.DismissEvent += (s, e) => tcs.TrySetResult(false);

            return tcs.Task;
        }

        /// <summary>
        /// Lists each action by its ToString text and resolves to the chosen object itself, or null
        /// on Cancel.
        /// </summary>
        public Task<object> ShowSelectionAsync(string title, params object[] actions)
        {

            var tcs = new TaskCompletionSource<object>();

            EventHandler<DialogClickEventArgs> onAction = (s, e) =>
            {
                // e.Which is the tapped item's position, which matches the index in actions
                // because the labels were built in the same order.
                tcs.TrySetResult(actions[e.Which]);
            };

            EventHandler<DialogClickEventArgs> onCancel = (s, e) =>
            {
                tcs.TrySetResult(null);
            };

            new AlertDialog.Builder(_contextProvider.Context)
                .SetTitle(title)
                .SetCancelable(false)
                .SetItems(actions.Select(action => action.ToString()).ToArray(), onAction)
                .SetNegativeButton(Strings.Shared.Cancel, onCancel)
                .Show();

            return tcs.Task;
        }

        /// <summary>
        /// Each group enumerates its own tool bundles; OK returns every checked bundle across all
        /// groups and Cancel returns an empty list rather than null.
        /// </summary>
        public Task<IEnumerable<ToolBundleViewModel>> ShowToolBundleSelectionAsync(string title, IEnumerable<ToolBundleGroupViewModel> tools)
        {
            var bindableListView = new MvxAndroidBindingContext(_contextProvider.Context, new SimpleLayoutInflaterHolder(LayoutInflater.FromContext(_contextProvider.Context)))
                .BindingInflate(Resource.Layout.expandable_listview_binding, null) as BindableExpandableListView;

            bindableListView.ItemsSource = tools;

            var tcs = new TaskCompletionSource<IEnumerable<ToolBundleViewModel>>();
            EventHandler<DialogClickEventArgs> onPositive = (s, e) =>
            {
                // Reads IsChecked when OK is pressed, so it reflects whatever the bound list view
                // has toggled on the items.
                tcs.TrySetResult(tools.SelectMany(group => group).Where(item => item.IsChecked).ToList());
            };

            EventHandler<DialogClickEventArgs> onNegative = (s, e) =>
            {
                tcs.TrySetResult(new List<ToolBundleViewModel>());
            };

            new AlertDialog.Builder(_contextProvider.Context)
                .SetTitle(title)
                .SetView(bindableListView)
                .SetCancelable(false)
                .SetPositiveButton(Strings.Shared.Ok, onPositive)
                .SetNegativeButton(Strings.Shared.Cancel, onNegative)
                .Show();

            return tcs.Task;
        }

        /// <summary>
        /// The task completes when the dialog is dismissed for any reason, including the view model
        /// raising CloseRequired.
        /// </summary>
        public Task ShowAdjustTxDialogAsync(AdjustTxDialogViewModel viewModel)
        {
            bindingContext = new MvxAndroidBindingContext(_contextProvider.Context, new SimpleLayoutInflaterHolder(LayoutInflater.FromContext(_contextProvider.Context)))
            {
                DataContext = viewModel
            };

            adjustTxDialogView = bindingContext.BindingInflate(Resource.Layout.dialog_adjust_tx_binding, null);

            var tcs = new TaskCompletionSource<object>();
            var dismissListener = new DialogInterfaceOnDismissListener();
            // Declared as null first so the lambda below can refer to itself to unsubscribe.
            EventHandler dismissHandler = null;

            var dialog = new AlertDialog.Builder(_contextProvider.Context)
                .SetTitle(viewModel.BluetoothAddress)
                .SetView(adjustTxDialogView)
                .SetCancelable(false)
                .Create();

            EventHandler closeRequiredHandler = (s, e) =>
            {
                dialog.Dismiss();
            };
            viewModel.CloseRequired += closeRequiredHandler;

            // Unhooks both handlers on dismissal so the view model no longer holds a reference to
            // this dialog after it closes.
            dismissHandler = (s, e) =>
            {
                dismissListener.Dismissed -= dismissHandler;
                viewModel.CloseRequired -= closeRequiredHandler;
                tcs.TrySetResult(null);
            };

            dismissListener.Dismissed += dismissHandler;
            dialog.SetOnDismissListener(dismissListener);

            dialog.Show();

            return tcs.Task;
        }

        /// <summary>
        /// Fire-and-forget message box; the OK button has no listener and only closes it.
        /// </summary>
        public void ShowDialogWithTitle(string content, string title)
        {
            new AlertDialog.Builder(_contextProvider.Context)
                .SetTitle(title)
                .SetMessage(content)
                .SetCancelable(false)
                .SetPositiveButton(Strings.Shared.Ok, (IDialogInterfaceOnClickListener)null)
                .Show();
        }

        /// <summary>
        /// Runs on the UI thread through the Handler in ShowOkMessage and shows a long toast with
        /// the stored text.
        /// </summary>
        public class ShowToastRunnable : Java.Lang.Object, Java.Lang.IRunnable
        {
            string _content;
            IContextProvider _contextProvider;
            public ShowToastRunnable(string content, IContextProvider contextProvider)
            {
                _content = content;
                _contextProvider = contextProvider;
            }

            public void Run()
            {
                Toast toast = Toast.MakeText(_contextProvider.Context, _content, ToastLength.Long);
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.R)
                {
                    //Android 11 doesnt support toast view background update
                    toast.View.SetBackgroundResource(Resource.Drawable.shape_toast);

                }
                toast.Show();
            }
        }

        public class SimpleLayoutInflaterHolder : IMvxLayoutInflaterHolder
        {
            public SimpleLayoutInflaterHolder(LayoutInflater layoutInflater)
            {
                LayoutInflater = layoutInflater;
            }

            public LayoutInflater LayoutInflater { get; }
        }

        /// <summary>
        /// Adapts the Java dismiss callback into a .NET event so the handler can be removed again.
        /// </summary>
        private class DialogInterfaceOnDismissListener
            : Java.Lang.Object, IDialogInterfaceOnDismissListener
        {
            public void OnDismiss(IDialogInterface dialog)
            {
                Dismissed?.Invoke(this, EventArgs.Empty);
            }

            public event EventHandler Dismissed;
        }

        /// <summary>
        /// TRUE means the user ticked the never-show-again box, FALSE means they didn't, and CANCEL
        /// means the popup closed without Done.
        /// </summary>
        public enum InstructionResult
        {
            TRUE = 0,
            FALSE = 1,
            CANCEL = 2
        }

        /// <summary>
        /// Returns one UserDoorProperty per input property in the same order, or null as soon as
        /// any shown popup is cancelled; choices confirmed earlier have already been passed to the
        /// service by View_Done_Click.
        /// </summary>
        public async Task<IEnumerable<UserDoorProperty>> ShowSpecialDoorInstructionsDialogAsync(long mask, List<DoorPropertyDetailed> properties, DoorActionType actionType)
        {
            List<UserDoorProperty> resultList = new List<UserDoorProperty>(new UserDoorProperty[properties.Count]);

            // Converts the mask to binary, pads it to at least 8 digits and reverses it so index n
            // holds bit n. For example, mask 5 gives "101", then "00000101", then
            // [1,0,1,0,0,0,0,0], so bits 0 and 2 are set.
            var binary = Convert.ToString(mask, 2);
            var newBinary = binary.PadLeft(8, '0');
            int[] charArray = newBinary.Select(c => int.Parse(c.ToString())).ToArray();
            Array.Reverse(charArray);
            for (int i = 0; i < properties.Count; i++)
            {
                resultList[i] = new UserDoorProperty();
                // Default for a property not shown now: Value is true unless the user opted out
                // earlier.
                resultList[i].Value = !properties[i].DontShowAgain;
                resultList[i].Bit = properties[i].Bit;
                resultList[i].Name = properties[i].Name;
                resultList[i].UpdatedDate = _talvatroServerDateTimeHelper.ServerTimeUtcMillisecondsUnix;

                // Shows the instruction only when its bit is set in the mask and its action types
                // include this action. It must also not be opted out, or else be a property that
                // can't be hidden.
                if (charArray[properties[i].Bit] == 1 && properties[i].ActionTypes.Contains(actionType) && (!properties[i].DontShowAgain || !properties[i].CanBeHidden))
                {
                    // Awaited inside the loop, so popups appear one after another rather than
                    // stacked.
                    var result = await ShowSpecialDoorInstructionAsync(properties[i]);
                    if (result == InstructionResult.CANCEL)
                    {
                        return null;
                    }

                    // Inverts the popup result: ticking never-show-again (TRUE) stores false,
                    // otherwise true.
                    resultList[i].Value = result == InstructionResult.TRUE ? false : true;
                }
            }
            return resultList;

        }

        /// <summary>
        /// Opens a full-screen focusable popup and completes with the Done result, or with CANCEL
        /// if the popup is dismissed any other way.
        /// </summary>
        public async Task<InstructionResult> ShowSpecialDoorInstructionAsync(DoorPropertyDetailed property)
        {

            View popupView = View.Inflate(_contextProvider.Context, Resource.Layout.parameterlock_popup, null);

            PopupWindow popupWindow = new PopupWindow(popupView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            {
                Focusable = true
            };

            var taskCompletion = new TaskCompletionSource<InstructionResult>();
            // Set before View_Done_Click dismisses the popup, so the dismiss handler sees it and
            // does not turn a Done into CANCEL.
            bool resultSet = false;

            popupWindow.DismissEvent += (sender, e) =>
            {
                if (!resultSet)
                {
                    taskCompletion.TrySetResult(InstructionResult.CANCEL);
                }
            };
            (_contextProvider as ContextProvider).ShowPopupWindow(popupWindow);

            var pcParameter = popupView.FindViewById<MvxImageView>(Resource.Id.itemImage);
            // The popup is already showing while the image path is fetched, so the image appears
            // once this await finishes.
            pcParameter.ImageUrl = await _fileSystemManager.GetDoorInstructionsFilePathAsync(property.ImageToken);

            var checkBox = popupView.FindViewById<CheckBox>(Resource.Id.neverShowAgain);
            var tVNeverShowAgain = popupView.FindViewById<TextView>(Resource.Id.textViewNeverShowAgain);
            // For properties that can't be hidden, the opt-out box and its label are removed from
            // the layout.
            checkBox.Visibility = tVNeverShowAgain.Visibility = property.CanBeHidden ? ViewStates.Visible : ViewStates.Gone;
            var tvDone = popupView.FindViewById<TextView>(Resource.Id.done);
            var tvHighlight = popupView.FindViewById<TextView>(Resource.Id.highlight);
            // Same view id as tVNeverShowAgain, so this is the same label.
            var neverShowAgain = popupView.FindViewById<TextView>(Resource.Id.textViewNeverShowAgain);
            tvDone.Text = property.ButtonText;
            tvHighlight.Text = property.DescriptionText;
            neverShowAgain.Text = Strings.Wizard.NeverShowAgain;

            tvDone.Click += (sender, e) =>
            {
                resultSet = true;
                taskCompletion.TrySetResult(View_Done_Click(popupWindow, checkBox, property));
            };

            return await taskCompletion.Task;
        }

        /// <summary>
        /// Closes the popup and copies the checkbox state into the property. For hideable
        /// properties it also sends the new setting to the service and syncs the service's cached
        /// property list. Then it maps the checkbox to TRUE or FALSE.
        /// </summary>
        private InstructionResult View_Done_Click(PopupWindow popupWindow, CheckBox checkBox, DoorPropertyDetailed property)
        {
            popupWindow.Dismiss();
            property.DontShowAgain = checkBox.Checked;
            if (property.CanBeHidden)
            {
                UserDoorProperty userDoorProperty = new UserDoorProperty
                {
                    Bit = property.Bit,
                    Name = property.Name,
                    UpdatedDate = _talvatroServerDateTimeHelper.ServerTimeUtcMillisecondsUnix,
                    Value = !property.DontShowAgain
                };

                CancellationTokenSource cts = new CancellationTokenSource();
                _doorPropertiesService.UpdateUserDoorProperties(new List<UserDoorProperty> { userDoorProperty }, cts.Token);
                // Updates the cached entry with the same Bit, or adds this property if none
                // exists; more than one entry with that Bit makes SingleOrDefault throw.
                if (_doorPropertiesService.DoorProperties.SingleOrDefault(p => p.Bit == property.Bit) is DoorPropertyDetailed result)
                {
                    result.DontShowAgain = property.DontShowAgain;
                }
                else
                {
                    _doorPropertiesService.DoorProperties.Add(property);
                }
            }

            return checkBox.Checked ? InstructionResult.TRUE : InstructionResult.FALSE;
        }

        /// <summary>
        /// Shows an instruction for viewing only; async void means callers can't await it, and
        /// closing it records nothing.
        /// </summary>
        public async void ShowSpecialDoorInstructionPreviewAsync(DoorPropertyDetailed property)
        {
            View popupView = View.Inflate(_contextProvider.Context, Resource.Layout.parameterlock_display_popup, null);

            PopupWindow popupWindow = new PopupWindow(popupView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            {
                Focusable = true
            };

            (_contextProvider as ContextProvider).ShowPopupWindow(popupWindow);

            var pcParameter = popupView.FindViewById<MvxImageView>(Resource.Id.itemImage);
            pcParameter.ImageUrl = await _fileSystemManager.GetDoorInstructionsFilePathAsync(property.ImageToken);

            var tvDone = popupView.FindViewById<TextView>(Resource.Id.done);
            var tvHighlight = popupView.FindViewById<TextView>(Resource.Id.highlight);
            // Done only closes the popup; its label is replaced with the close-preview text.
            tvDone.Click += (sender, e) =>
            {
                Preview_Done_Click(popupWindow, null);
            };
            tvDone.Text = Strings.Shared.ClosePreview;
            tvHighlight.Text = property.DescriptionText;



        }

        private void Preview_Done_Click(PopupWindow popupWindow, EventArgs e)
        {
            popupWindow.Dismiss();
        }
    }
}
