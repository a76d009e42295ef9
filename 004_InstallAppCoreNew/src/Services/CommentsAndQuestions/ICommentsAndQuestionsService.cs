/*
 * The contract for the comments service of an install job address. Creating calls take an address
 * id, while editing calls take a comment id.
 */
using InstallApp.CoreNew.ViewModels;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services.CommentsAndQuestions
{
    public interface ICommentsAndQuestionsService
    {
        /// <summary>
        /// In the implementation, a null or empty comment returns null without a request.
        /// </summary>
        Task<Comment> LeaveCommentAsync(int addressId, string comment, CancellationToken cancellationToken);
        Task<Comment[]> LoadHistoryAsync(int addressId, CancellationToken cancellationToken);
        Task<ImageModel[]> UploadThumbnailsAsync(int addressId, IEnumerable<byte[]> thumbs, CancellationToken cancellationToken);
        Task<ImageModel> UploadImageAsync(int addressId, int imageId, byte[] image, CancellationToken cancellationToken);
        /// <summary>
        /// An empty questionTypes array gives an empty result without a server call.
        /// </summary>
        Task<Comment[]> GetAnswersAsync(int addressId, AnyObject.AnyObjectType[] questionTypes, CancellationToken cancellationToken);
        Task<Comment> ReportAnswerAsync(int addressId, AnyObject.AnyObjectType questionType, object answer, string other, CancellationToken cancellationToken);
        Task<Comment> AnswerGenericQuestionAsync(int addressId, string message, IEnumerable<AnyObject> parameters, CancellationToken cancellationToken);
        Task<Comment> EditCommentAsync(int commentId, string message, CancellationToken cancellationToken);
        Task<Comment> EditGenericQuestionAsync(int commentId, string message, IEnumerable<AnyObject> parameters, CancellationToken cancellationToken);
        /// <summary>
        /// The returned URL carries the current session token as a query parameter.
        /// </summary>
        string GetImagePath(string imageHash);
    }
}
