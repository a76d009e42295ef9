using GalsaNix.Services;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.CommentsAndQuestions;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using System;
using System.Collections.Generic;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    /// <summary>
    /// Offers a firmware update. Choosing no requires a reason, which is stored as a job comment.
    /// Both paths end on the ready-to-complete step.
    /// </summary>
    public class DFUMountWizardViewModel : YesNoWizardViewModel
    {
        private IExternalDFUService _externalDFUService;
        private ISessionManager _sessionManager;
        private IHostProvider _hostProvider;
        private IToolBundlesService _toolBundlesService;
        private ICommentsAndQuestionsService _commentsAndQuestionsService;
        private CoreCommand _nextCommand;
        private readonly IUnitsManager _unitsManager;
        
        public string UpdateDFUText { get; private set; } = Strings.Wizard.DoYouWantToDFU;

        public DFUMountWizardViewModel(ILogService logService, IDialogManager dialogManager, IExternalDFUService externalDFUService, ISessionManager sessionManager, IHostProvider hostProvider, IToolBundlesService toolBundlesService, ICommentsAndQuestionsService commentsAndQuestionsService,IUnitsManager unitsManager) : base(logService, dialogManager)
        {
            _externalDFUService = externalDFUService;
            _sessionManager = sessionManager;
            _hostProvider = hostProvider;
            _toolBundlesService = toolBundlesService;
            _commentsAndQuestionsService = commentsAndQuestionsService;
            _unitsManager = unitsManager;
        }

        public CoreCommand NextCommand => _nextCommand = _nextCommand ?? new CoreCommand(Next);
        /// <summary>
        /// Skipping forward without choosing is allowed only once the key reports no pending
        /// update.
        /// </summary>
        public bool NextVisible => Key != null && !Key.FirmwareUpdateAvailable;
        /// <summary>
        /// This is eight items, with tool bundles in Rest.Item1, because Tuple.Create nests any
        /// eighth element.
        /// </summary>
        protected override Type ParameterType { get { return typeof(Tuple<InstallJobAddress, Unit, UnitKey, string, byte[], int, long?, Tuple<IEnumerable<ToolBundle>>>); } }

        public int BatteryVoltage { get; private set; }
        public long? DoorPropertiesMask { get; private set; }
        public IEnumerable<ToolBundle> ToolBundles { get; private set; }

        protected override async void OnNavigatedToAsync(object parameter)
        {
            var tuple = (Tuple<InstallJobAddress, Unit, UnitKey, string, byte[], int, long?, Tuple<IEnumerable<ToolBundle>>>)parameter;
            JobAddress = tuple.Item1;
            Unit = tuple.Item2;
            Key = tuple.Item3;
            QrCode = tuple.Item4;
            ManufacturerData = tuple.Item5;
            BatteryVoltage = tuple.Item6;
            DoorPropertiesMask = tuple.Item7;
            ToolBundles = tuple.Rest.Item1;
        }

        public override async void OnShownAsync()
        {
            try
            {
                IsBusy = true;
                base.OnShownAsync();

                // The key passed in may report an update that has already been applied, so it is
                // fetched again here.
                if (Key.FirmwareUpdateAvailable)
                {
                    //доп. проверка на прошивку, во время создания  адресса прошивка могла не успеть обновится.
                    Key = await _unitsManager.GetKeyForUnitAsync(CancellationToken, Unit.BluetoothAddress, JobAddress.Id, false);
                }

                // When no update remains, the question text changes to say the firmware is up to
                // date.
                if (!Key.FirmwareUpdateAvailable)
                {
                    UpdateDFUText = Strings.Wizard.DFUUpToDate;
                }

                // The properties are set directly, so a full refresh is needed for the view to
                // pick them up.
                RaiseAllPropertiesChanged();
                IsBusy = false;
            }
            catch (Exception)
            {
            }
        }

        protected override void Yes()
        {
            StartModuleCheck();
        }

        protected override async void NoAsync()
        {
            var reasones = new[] { Strings.Wizard.DFUNotEnoughTime, Strings.Wizard.DFUWIllLetBackground, Strings.Wizard.DFUNotEnoughImprovements, Strings.Wizard.DFUOther };
            // A null result means the selection was dismissed. Nothing is logged and the user
            // stays on this step.
            var result = (await DialogManager.ShowSelectionAsync(Strings.Wizard.DFUSelectReason, reasones))?.ToString();

            if (result == null)
            {
                return;
            }

            // For "Other", free text replaces the chosen label. A cancelled input aborts the whole
            // skip.
            if (Strings.Wizard.DFUOther.Equals(result))
            {
                var other = await DialogManager.ShowInputDialogAsync(Strings.Wizard.DFUEnterReason, "", "");

                if (other == null)
                {
                    return;
                }

                result = $"Other: {other}";
            }

            // Example: "DFU skipped. Reason: Other: battery low". The comment is saved before
            // navigating, so a failed save leaves the user here.
            result = $"DFU skipped. Reason: {result}";
            await _commentsAndQuestionsService.LeaveCommentAsync(JobAddress.Id, result, CancellationToken);
            Next();
        }

        public void StartModuleCheck()
        {
            // Subscribes before starting the check so that the result event cannot be missed.
            _externalDFUService.ModuleCheckResult += _externalDFUService_ModuleCheckResultAsync;
            _externalDFUService.CheckModule();
        }

        private async void _externalDFUService_ModuleCheckResultAsync(object sender, GalsaNix.Services.CheckResult checkResult)
        {
            // Unsubscribes first, so each check is handled once and repeated Yes presses do not
            // stack handlers.
            _externalDFUService.ModuleCheckResult -= _externalDFUService_ModuleCheckResultAsync;
            if (CheckResult.MISSING_PACKAGE.Equals(checkResult))
            {
                // When the user accepts, the module is installed but the wizard does not advance,
                // so the user must press Yes again to continue.
                if (await DialogManager.ShowYesNoQuestionAsync(Strings.Dashboard.DFUModulePromptTitle, Strings.Dashboard.DFUModulePrompt, ""))
                {
                    _externalDFUService.InstallModule();
                }
            }
            else if (CheckResult.WRONG_VERSION.Equals(checkResult))
            {
                if (await DialogManager.ShowYesNoQuestionAsync(Strings.Dashboard.DFUModulePromptTitle, Strings.Dashboard.DFUModuleVersionPrompt, ""))
                {
                    _externalDFUService.InstallModule();
                }
            }
            else
            {
                // Navigation happens before the external module is started, so the wizard proceeds
                // while the update runs outside it.
                Next();
                _externalDFUService.StartModuleAsync(_sessionManager.SessionToken, Unit.BluetoothAddress, JobAddress.Id, _hostProvider.HostUrl + ":" + _hostProvider.Port, false);
            }
        }

        private void Next()
        {
            NavigateTo<ReadyToCompleteMountWizardViewModel>(Tuple.Create(JobAddress, Unit, BatteryVoltage, DoorPropertiesMask, ToolBundles));
        }
    }
}
