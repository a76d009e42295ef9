/*
 * Final wizard step before an install job address is marked complete. It builds a confirmation
 * text listing the tool bundles used. When the complete command runs, it reports those bundles,
 * saves a door-properties mask for the address if one is set, completes the job address with the
 * unit's Bluetooth address and the battery voltage, and then navigates to the comment-and-photo
 * step. Subclasses supply ToolBundles, DoorPropertiesMask and BatteryVoltage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.ToolBundles;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public abstract class ReadyToCompleteWizardViewModel : BaseWizardViewModel
    {
        private readonly IJobsService _jobsService;
        private readonly IToolBundlesService _toolBundleService;
        private readonly IDoorPropertiesService _doorPropertiesService;
        private ICommand _completeCommand;
        private IEnumerable<ToolBundle> _toolBundles;
        /// <summary>
        /// Passed to the completion call; it stays 0 unless a subclass assigns it.
        /// </summary>
        protected int BatteryVoltage;

        protected ReadyToCompleteWizardViewModel(ILogService logService, IDialogManager dialogManager, IJobsService jobsService, IToolBundlesService toolBundleService, IDoorPropertiesService doorPropertiesService) : base(logService, dialogManager)
        {
            _jobsService = jobsService;
            _toolBundleService = toolBundleService;
            _doorPropertiesService = doorPropertiesService;
        }


        /// <summary>
        /// Returns empty when bundles are not displayed. Otherwise it returns an HTML fragment with
        /// the bundles joined by a comma and a line break, or the "nothing" text when the list is
        /// null or empty. Example: bundles whose HTML strings are A and B give
        /// "&lt;br&gt;&lt;br&gt;label:&lt;br&gt;A,&lt;br&gt;B".
        /// </summary>
        public virtual string ConfirmationText
        {
            get
            {
                if (!_toolBundleService.ShouldDisplayToolBundles)
                {
                    return string.Empty;
                }

                return

                    $"<br><br>{Strings.JobAddressHistory.AdditionalBundles}:<br>{(ToolBundles?.Any() == true ? string.Join(",<br>", ToolBundles.Select(b => b.ToHtmlString()).ToList()) : Strings.Shared.Nothing)}";

            }
        }


        protected IEnumerable<ToolBundle> ToolBundles
        {
            get => _toolBundles;
            set
            {
                _toolBundles = value;
                // ConfirmationText is computed from this list, so the UI is told to refresh it on
                // every assignment.
                RaisePropertyChanged(() => ConfirmationText);
            }
        }

        /// <summary>
        /// Null means the address's door properties are left unchanged on completion.
        /// </summary>
        protected long? DoorPropertiesMask { get; set; }

        public ICommand CompleteCommand => _completeCommand ?? (_completeCommand = new CoreCommand(Complete));

        private async void Complete()
        {
            await LoadAsync(async (cancellationToken) =>
            {
                // The steps run in order: bundles are reported, then the door property is saved,
                // then the job address is completed. An exception at any step prevents the later
                // awaits and the navigation from running.
                await PreCompleteTaskAsync(cancellationToken);

                if (DoorPropertiesMask != null)
                {
                    await _doorPropertiesService.UpdateAddressDoorProperty(JobAddress.Address.Id,
                        DoorPropertiesMask.Value, cancellationToken);
                }
                // Unit may be null, in which case a null Bluetooth address is passed.
                await _jobsService.CompleteInstallJobAddressAsync(JobAddress.Id, Unit?.BluetoothAddress, BatteryVoltage, cancellationToken);

                this.NavigateTo<CommentAndPhotoWizardViewModel>(JobAddress);
            });
        }

        /// <summary>
        /// The default reports the current ToolBundles for the job address. Subclasses can override
        /// it to do other work before completion.
        /// </summary>
        protected virtual Task PreCompleteTaskAsync(CancellationToken cancellationToken)
        {
            return _toolBundleService.ReportUsedBundlesAsync(JobAddress.Id, ToolBundles, cancellationToken);
        }
    }
}
