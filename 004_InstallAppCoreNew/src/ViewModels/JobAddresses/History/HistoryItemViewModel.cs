/*
 * Presents one history comment of a job address: its author, its local timestamp, its message text
 * and image paths, and whether the current user may still edit it. The display properties are
 * computed from the comment on each read, not stored. For that reason, setting Comment raises
 * change notifications for them. CommentType comes from the first parameter and drives both the
 * message formatting and the edit rule. InstallJobAddress must be set before IsEditable is read,
 * because the rule checks the address status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InstallApp.CoreNew.Helpers;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.CommentsAndQuestions;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.Strings;
using GalsaNix.Services;
using GalsaNix.Services.Context;
using GalsaNix.Services.Server;

namespace InstallApp.CoreNew.ViewModels.JobAddresses.History
{
    public class HistoryItemViewModel : BaseBaseViewModel
    {
        private readonly IAppContext _appContext;
        private readonly ITalvatroServerDateTimeHelper _talvatroServerDateTimeHelper;
        private readonly IToolBundlesService _bundlesService;
        private readonly ICommentsAndQuestionsService _commentsAndQuestionsService;
        private readonly IPhoneHardwareService _phoneHardwareService;
        private Comment _comment;

        private CoreCommand<ImageModel> _showFullImageCommand;


        public HistoryItemViewModel(IAppContext appContext, ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper, IPhoneHardwareService phoneHardwareService, ICommentsAndQuestionsService commentsAndQuestionsService, IToolBundlesService bundlesService)
        {
            _appContext = appContext;
            _talvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
            _phoneHardwareService = phoneHardwareService;
            _commentsAndQuestionsService = commentsAndQuestionsService;
            _bundlesService = bundlesService;
        }


        public Comment Comment
        {
            get { return _comment; }
            set
            {
                // IsEditable and CommentType are not announced here, only the display properties.
                _comment = value;
                RaisePropertyChanged(() => HasMessage);
                RaisePropertyChanged(() => Message);
                RaisePropertyChanged(() => UserName);
                RaisePropertyChanged(() => Date);
                RaisePropertyChanged(() => HasImages);
                RaisePropertyChanged(() => Images);
            }
        }

        public InstallJobAddress InstallJobAddress { get; set; }

        /// <summary>
        /// Conditions are checked left to right and short-circuit. The comment must be the current
        /// user's and have a typed first parameter and a creation date. That date, converted from
        /// server time, must be less than eight hours before UtcNow. Tool-bundle comments also need
        /// bundles to be displayed, and the address must not be cancelled. Example: a comment
        /// converting to 09:00 UTC stays editable until just before 17:00 UTC.
        /// </summary>
        public bool IsEditable => Comment.User.Id == _appContext.UserId && CommentType.HasValue && Comment.CreatedDate.HasValue && DateTime.UtcNow - _talvatroServerDateTimeHelper.ToLocalUtc(Comment.CreatedDate.Value) < TimeSpan.FromHours(8) && (CommentType.Value != AnyObject.AnyObjectType.ToolBundle || _bundlesService.ShouldDisplayToolBundles) && !InstallJobAddressStatus.CANCELLED.Equals(InstallJobAddress.Status);

        public string UserName
        {
            get
            {
                // The login is used only when both name parts are null or empty.
                if (string.IsNullOrEmpty(Comment.User.FirstName) && string.IsNullOrEmpty(Comment.User.LastName))
                    return Comment.User.Login;
                // The space appears only when both parts are present: first name A with an empty
                // last name gives "A", while A and B give "A B".
                return Comment.User.FirstName + (!string.IsNullOrEmpty(Comment.User.FirstName) && !string.IsNullOrEmpty(Comment.User.LastName) ? " " : "") + Comment.User.LastName;
            }
        }

        public string Date
        {
            get
            {
                if (!Comment.CreatedDate.HasValue)
                    return string.Empty;

                // The helper first normalises server time to UTC. The result is then shown in the
                // device time zone using the culture's short date and time pattern "g".
                var localDate = _talvatroServerDateTimeHelper.ToLocalUtc(Comment.CreatedDate.Value);
                localDate = localDate.ToLocalTime();
                return localDate.ToString("g");
            }
        }

        /// <summary>
        /// Null when the comment, its parameter list or the first parameter is missing.
        /// </summary>
        public AnyObject.AnyObjectType? CommentType => Comment?.Parameters?.FirstOrDefault()?.AnyObjectValueType;

        public string Message
        {
            get
            {
                var commentType = CommentType;
                // Untyped comments show their raw message unchanged.
                if (!commentType.HasValue)
                    return Comment.Message;

                // Produces one line per parameter, separated by line breaks. Each parameter's
                // Value is cast according to the type taken from the first parameter.
                var sb = new System.Text.StringBuilder();
                foreach (var parameter in Comment.Parameters)
                {
                    if (sb.Length > 0)
                        sb.AppendLine();

                    var messagePrefix = string.Empty;
                    var messagePart1 = string.Empty;
                    var messagePart2 = string.Empty;
                    switch (commentType.Value)
                    {
                        case AnyObject.AnyObjectType.PerformedAction:
                            messagePrefix = JobAddressHistory.PerformedActions;
                            messagePart1 = ((PerformedAction) parameter.Value).GetDisplayName();

                            // Only OTHER appends the free text in parentheses, giving "prefix:
                            // name (text)".
                            if ((PerformedAction) parameter.Value == PerformedAction.OTHER)
                                messagePart2 = Comment.Message;
                            break;
                        case AnyObject.AnyObjectType.ToolBundle:
                            messagePrefix = JobAddressHistory.AdditionalBundles;
                            messagePart1 = ((ToolBundle) parameter.Value).ToString();
                            break;
                    }

                    // A type the switch does not match still adds a line consisting of ": " with
                    // empty parts.
                    sb.Append(messagePrefix + ": " + messagePart1 + (!string.IsNullOrEmpty(messagePart2) ? " (" + messagePart2 + ")" : string.Empty));
                }

                if (sb.Length == 0)
                    return Comment.Message;

                return sb.ToString();
            }
        }

        public bool HasImages => Comment.Images != null && Comment.Images.Any();

        /// <summary>
        /// True for a non-empty message or for at least one non-null parameter; false when Comment
        /// is null.
        /// </summary>
        public bool HasMessage => !string.IsNullOrEmpty(Comment?.Message) || Comment?.Parameters != null && Comment.Parameters.Any(parameter => parameter != null);

        public IEnumerable<ImageModel> Images
        {
            get
            {
                // Returns an empty array instead of null, so bindings always get a sequence.
                if (Comment?.Images == null)
                    return new ImageModel[0];

                // Paths are resolved through the service and materialised with ToArray, so each
                // read builds new ImageModel objects.
                return Comment.Images.Select(image => new ImageModel
                                                      {
                                                          Thumbnail = _commentsAndQuestionsService.GetImagePath(image.Thumbnail),
                                                          Content = _commentsAndQuestionsService.GetImagePath(image.Content)
                                                      }).ToArray();
            }
        }

        public CoreCommand<ImageModel> ShowFullImageCommand => _showFullImageCommand ?? (_showFullImageCommand = new CoreCommand<ImageModel>(ShowFullImage));

        private void ShowFullImage(ImageModel model)
        {
            // Opens the full-size Content path, not the thumbnail.
            _phoneHardwareService.ShowImageFromWeb(model.Content);
        }
    }
}
