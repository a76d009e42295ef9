/*
 * Talks to the server about the conversation of one install job address: it posts comments and
 * answers, edits comments, loads history, fetches the latest answers per question type, uploads
 * images and builds image URLs. Every new comment goes through the private AnswerQuestionAsync,
 * which posts a Comment made of a message and a ServerParameters array. Every edit goes through
 * EditGenericQuestionAsync, which PUTs a Comment to a shared endpoint, keyed by comment id rather
 * than address. ITalvatroServer carries all requests. The host provider and session manager are
 * used only to build image URLs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using InstallApp.CoreNew.ViewModels;

namespace InstallApp.CoreNew.Services.CommentsAndQuestions
{
    class CommentsAndQuestionsService : ICommentsAndQuestionsService
    {
        private readonly ITalvatroServer _talvatroServer;
        private readonly IHostProvider _hostProvider;
        private readonly ISessionManager _sessionManager;

        public CommentsAndQuestionsService(ITalvatroServer talvatroServer, IHostProvider hostProvider, ISessionManager sessionManager)
        {
            _talvatroServer = talvatroServer;
            _hostProvider = hostProvider;
            _sessionManager = sessionManager;
        }

        public string GetImagePath(string imageHash)
        {
            // The session token is read on each call, so a URL built before the token changes
            // still carries the old token.
            return $"{_hostProvider.HostUrl}/api/conversation/image/{imageHash}?token={_sessionManager.SessionToken}";
        }

        /// <summary>
        /// Sends one POST per thumbnail and awaits each before the next, so the results keep input
        /// order. Three thumbnails give three requests and a three-element array. A null sequence
        /// returns an empty array without any request. A failing upload ends the loop by throwing,
        /// and the results already received are not returned.
        /// </summary>
        public async Task<ImageModel[]> UploadThumbnailsAsync(int addressId, IEnumerable<byte[]> thumbs, CancellationToken cancellationToken)
        {
            if (thumbs == null) return new ImageModel[0];
            var images = new List<ImageModel>();
            foreach (var thumb in thumbs)
            {
                var thumbnail =
                    await
                        _talvatroServer.PostAsync<ImageModel, byte[]>(
                            $"/locksmith/installjobaddress/{addressId}/image", thumb, cancellationToken,
                            new TalvatroServerRequestConfig
                            {
                                RequestContentType = TalvatroServerRequestConfig.ContentType.Json
                            });

                images.Add(thumbnail);
            }

            return images.ToArray();
        }

        public Task<ImageModel> UploadImageAsync(int addressId, int imageId, byte[] image, CancellationToken cancellationToken)
        {
            // Cancellation is checked once before the PUT; after that only the server call sees
            // the token.
            cancellationToken.ThrowIfCancellationRequested();
            return _talvatroServer.PutAsync<byte[], ImageModel>(
                $"/locksmith/installjobaddress/{addressId}/image/{imageId}", image, cancellationToken,
                new TalvatroServerRequestConfig
                {
                    RequestContentType = TalvatroServerRequestConfig.ContentType.Json
                });
        }

        public Task<Comment> LeaveCommentAsync(int addressId, string comment, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // A null or empty comment sends nothing and completes with a null Comment, so callers
            // must expect null.
            return string.IsNullOrEmpty(comment)
                ? Task.FromResult<Comment>(null)
                : AnswerQuestionAsync(addressId, comment, null, cancellationToken);
        }

        public Task<Comment> ReportAnswerAsync(int addressId, AnyObject.AnyObjectType questionType, object answer, string other, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // The answer is wrapped in a single AnyObject tagged with questionType. The `other`
            // text becomes the comment message and may be null.
            return AnswerQuestionAsync(addressId, other, new[] { new AnyObject { AnyObjectValueType = questionType, Value = answer } }, cancellationToken);
        }

        public async Task<Comment[]> LoadHistoryAsync(int addressId, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var conversation = await _talvatroServer.GetAsync<Conversation>(
                $"/locksmith/installjobaddress/{addressId}/conversation", cancellationToken);
            // Returns the comments the server sends, in the server's order.
            return conversation.Comments;
        }

        public Task<Comment[]> GetAnswersAsync(int addressId, AnyObject.AnyObjectType[] questionTypes, CancellationToken cancellationToken)
        {
            // An empty array returns an empty result before the cancellation check, so even a
            // cancelled token gives an empty array. A null array throws from Any.
            if (!questionTypes.Any()) return Task.FromResult(new Comment[0]);

            cancellationToken.ThrowIfCancellationRequested();

            return _talvatroServer.PostAsync<Comment[], string[]>(
                $"/locksmith/installjobaddress/{addressId}/comments/latest",
                questionTypes.Select(questionType => questionType.ToString()).ToArray(), cancellationToken);
        }

        public Task<Comment> AnswerGenericQuestionAsync(int addressId, string message, IEnumerable<AnyObject> parameters, CancellationToken cancellationToken)
        {
            return AnswerQuestionAsync(addressId, message, parameters, cancellationToken);
        }

        public Task<Comment> EditCommentAsync(int commentId, string message, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Passing null parameters makes the PUT carry an empty ServerParameters array.
            return EditGenericQuestionAsync(commentId, message, null, cancellationToken);
        }

        public Task<Comment> EditGenericQuestionAsync(int commentId, string message, IEnumerable<AnyObject> parameters, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Null becomes an empty list so that ToArray succeeds and the server gets an empty
            // array rather than null.
            parameters = parameters ?? new List<AnyObject>();

            return _talvatroServer.PutAsync<Comment, Comment>($"/conversations/comment",
                new Comment
                {
                    Id = commentId,
                    Message = message,
                    ServerParameters = parameters.ToArray()
                }, cancellationToken);
        }

        private Task<Comment> AnswerQuestionAsync(int addressId, string message, IEnumerable<AnyObject> parameters, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            parameters = parameters ?? new List<AnyObject>();

            // Posts without an id, so the server creates a new comment under the address.
            return _talvatroServer.PostAsync<Comment, Comment>($"/locksmith/installjobaddress/{addressId}/comment",
                new Comment
                {
                    Message = message,
                    ServerParameters = parameters.ToArray()
                },
                cancellationToken);
        }
    }

    /// <summary>
    /// Maps the server's conversation JSON: its id and its comments.
    /// </summary>
    public class Conversation
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
        [JsonProperty(PropertyName = "comments")]
        public Comment[] Comments { get; set; }
    }

    /// <summary>
    /// An uploaded image as the server returns it, bindable through its base view model.
    /// </summary>
    public class ImageModel : BaseBaseViewModel
    {
        private string _thumbnail;

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
        [JsonProperty(PropertyName = "content")]
        public string Content { get; set; }
        [JsonProperty(PropertyName = "thumbnail")]
        public string Thumbnail
        {
            get { return _thumbnail; }
            // IsLoading is derived from Thumbnail and has no setter, so the setter signals a
            // change for it as well as for Thumbnail.
            set
            {
                _thumbnail = value;
                RaisePropertyChanged(() => IsLoading);
                RaisePropertyChanged(() => Thumbnail);
            }
        }
        /// <summary>
        /// Stays true until a non-null thumbnail is set. Setting it back to null makes it true
        /// again.
        /// </summary>
        public bool IsLoading => Thumbnail == null;
    }
}
