/*
 * Collects a free-text comment and any number of photos for one job address, then uploads them. A
 * photo comes from the camera or the gallery; each gets a placeholder entry first, is copied into
 * the app's images folder and shrunk to a thumbnail, and only then receives its paths. Saving
 * posts the comment, uploads the thumbnail bytes, records which uploaded image id belongs to which
 * full-size file for a later sync, deletes the local thumbnails and leaves the step. Every command
 * is disabled while IsBusy is set and re-evaluated whenever it changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalsaNix.Services;
using GalsaNix.Services.FileSystem;
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.CommentsAndQuestions;
using InstallApp.CoreNew.Services.Media;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public class CommentAndPhotoWizardViewModel : BaseWizardViewModel
    {
        /// <summary>
        /// Passed as the size argument to CreateThumbnailAsync for both camera and gallery photos.
        /// </summary>
        private const int ThumbnailSize = 200;
        private readonly ICommentsAndQuestionsService _commentsAndQuestionsService;
        private readonly IFileSystemManager _fileSystemManager;
        private readonly IImageProcessor _imageProcessor;
        private readonly IPhoneHardwareService _phoneHardwareService;
        private readonly ISynchronizationService _synchronizationService;
        private string _comment;
        private CoreCommand _saveCommand;
        private CoreCommand _makePictureCommand;
        private CoreCommand _pickFromGalleryCommand;
        private CoreCommand<ImageModel> _viewFullsizeImageCommand;
        private CoreCommand<ImageModel> _deleteImageCommand;
        private readonly IMediaManager _mediaManager;

        public CommentAndPhotoWizardViewModel(ILogService logService,
            IDialogManager dialogManager,
            IPhoneHardwareService phoneHardwareService,
            IMediaManager mediaManager,
            ICommentsAndQuestionsService commentsAndQuestionsService,
            IFileSystemManager fileSystemManager,
            IImageProcessor imageProcessor,
            ISynchronizationService synchronizationService)
            : base(logService, dialogManager)
        {
            _phoneHardwareService = phoneHardwareService;
            _commentsAndQuestionsService = commentsAndQuestionsService;
            _synchronizationService = synchronizationService;
            _mediaManager = mediaManager;
            _fileSystemManager = fileSystemManager;
            _imageProcessor = imageProcessor;
        }

        protected override Type ParameterType => typeof (InstallJobAddress);

        public override bool HasBackStack => false;

        public ObservableCollection<ImageModel> Images { get; } = new ObservableCollection<ImageModel>();

        /// <summary>
        /// Keys missing from the base resources are looked up in the AddComment resources; a key
        /// found in neither yields null.
        /// </summary>
        public override string this[string index] => base[index] ?? Strings.AddComment.ResourceManager.GetString(index);

        public CoreCommand SaveCommand => _saveCommand ?? (_saveCommand = new CoreCommand(Save, () => !IsBusy));

        public CoreCommand MakePictureCommand
            => _makePictureCommand ?? (_makePictureCommand = new CoreCommand(MakePicture, () => !IsBusy));

        public CoreCommand PickFromGalleryCommand
            => _pickFromGalleryCommand ?? (_pickFromGalleryCommand = new CoreCommand(PickFromGallery, () => !IsBusy));

        public CoreCommand<ImageModel> ViewFullsizeImageCommand
            =>
                _viewFullsizeImageCommand ??
                (_viewFullsizeImageCommand = new CoreCommand<ImageModel>(ViewFullsizeImage, _ => !IsBusy));

        public CoreCommand<ImageModel> DeleteImageCommand
            => _deleteImageCommand ?? (_deleteImageCommand = new CoreCommand<ImageModel>(DeleteImage, _ => !IsBusy));

        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                RaisePropertyChanged(nameof(Comment));
            }
        }

        /// <summary>
        /// Each command's can-execute reads IsBusy, so all five must be told to re-query or buttons
        /// would stay in their old state.
        /// </summary>
        protected override void OnIsBusyChanged()
        {
            base.OnIsBusyChanged();
            SaveCommand.RaiseCanExecuteChanged();
            MakePictureCommand.RaiseCanExecuteChanged();
            PickFromGalleryCommand.RaiseCanExecuteChanged();
            ViewFullsizeImageCommand.RaiseCanExecuteChanged();
            DeleteImageCommand.RaiseCanExecuteChanged();
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);

            // A parameter that is not an InstallJobAddress leaves JobAddress null, and Save would
            // then fail on JobAddress.Id.
            JobAddress = parameter as InstallJobAddress;
        }

        private async void Save()
        {
            // The work runs inside LoadAsync, which supplies the cancellation token that is passed
            // on to the service calls.
            await LoadAsync(async cancellationToken =>
            {
                await
                    _commentsAndQuestionsService.LeaveCommentAsync(JobAddress.Id, Comment, cancellationToken);

                // Task.WhenAll keeps input order, so thumbnails[i] belongs to Images[i]; the
                // upload result is later paired back by that same index.
                byte[][] thumbnails =
                    await Task.WhenAll(Images.Select(imageViewModel =>_imageProcessor.LoadImageAsync(imageViewModel.Thumbnail)));
                ImageModel[] images =
                    await
                        _commentsAndQuestionsService.UploadThumbnailsAsync(JobAddress.Id,
                            thumbnails, cancellationToken);
                // Failures while recording the sync links are swallowed so the step still reaches
                // NavigateFrom.
                try
                {
                    var linkSourcePath = new Dictionary<int, string>();

                    // Pairs uploaded ids with full-size paths by position and stops at the shorter
                    // list: with 3 local images and 2 returned, only the first two are recorded.
                    for (int i = 0; i < images.Length && i < Images.Count(); i++)
                    {
                        linkSourcePath[images[i].Id] = Images[i].Content;
                    }

                    _synchronizationService.SaveImageForFurtherSync(JobAddress.Id, linkSourcePath);
                }
                catch 
                {
                }

                try
                {
                    // Only thumbnails are removed; the full-size files stay because the sync
                    // record points to them.
                    await Task.WhenAll(Images.Select(image => _fileSystemManager.RemoveFileAsync(image.Thumbnail)));
                }
                catch
                {
                }

                NavigateFrom(this);
            });
        }

        /// <summary>
        /// The placeholder is added before the camera opens so the list shows a pending entry; it
        /// is removed again if the user cancels or the photo fails.
        /// </summary>
        private async void MakePicture()
        {
            ImageModel imageModel = new ImageModel();
            try
            {
                // Added before the camera opens; every early exit and the catch remove this same
                // instance.
                Images.Add(imageModel);
                // A UTC timestamp in the sortable "s" pattern plus ".jpg"; the same name is handed
                // to the thumbnail step.
                string fileName = DateTime.UtcNow.ToString("s") + ".jpg";
                string photoPath = await _mediaManager.TakePhotoAsync(fileName);
                // A null path means no photo was taken, so the placeholder is dropped without an
                // error message.
                if (photoPath == null)
                {
                    Images.Remove(imageModel);
                    return;
                }
                photoPath = await _fileSystemManager.CopyToTalvatroImagesFolderAsync(photoPath);
                string thumbnailPath = await _imageProcessor.CreateThumbnailAsync(photoPath, fileName, ThumbnailSize);
                // Paths are set only after the copy and thumbnail both succeed; until then the
                // placeholder has neither.
                imageModel.Thumbnail = thumbnailPath;
                imageModel.Content = photoPath;
            }
            catch (Exception)
            {
                Images.Remove(imageModel);
                DialogManager.ShowOkMessage(InstallApp.CoreNew.Strings.Errors.UnsuccessfullOperation_Content);
            }
        }

        private async void PickFromGallery()
        {
            ImageModel imageModel = new ImageModel();
            try
            {
                Images.Add(imageModel);
                string fileName = DateTime.UtcNow.ToString("s") + ".jpg";
                // fileName is built before picking so the picked file can be renamed to the same
                // timestamp pattern camera photos use.
                string photoPath = await _mediaManager.PickImageAsync();
                if (photoPath == null)
                {
                    Images.Remove(imageModel);
                    return;
                }

                photoPath = await _fileSystemManager.CopyToTalvatroImagesFolderAsync(photoPath);
                // Gallery files keep their own names until this rename, which happens after
                // copying so the picked source is left untouched.
                photoPath = await _fileSystemManager.RenameFile(photoPath, fileName);
                string thumbnailPath = await _imageProcessor.CreateThumbnailAsync(photoPath, fileName, ThumbnailSize);
                imageModel.Thumbnail = thumbnailPath;
                imageModel.Content = photoPath;
            }
            catch (Exception)
            {
                Images.Remove(imageModel);
                DialogManager.ShowOkMessage(InstallApp.CoreNew.Strings.Errors.UnsuccessfullOperation_Content);
            }
        }

        private void ViewFullsizeImage(ImageModel image)
        {
            // Shows the full-size file, not the thumbnail.
            _phoneHardwareService.ShowImageFromFile(image.Content);
        }

        /// <summary>
        /// Nothing happens unless the user confirms; the entry leaves the list before its full-size
        /// and thumbnail files are deleted.
        /// </summary>
        private async void DeleteImage(ImageModel image)
        {
            bool result =
                await
                    DialogManager.ShowYesNoQuestionAsync(InstallApp.CoreNew.Strings.AddComment.DeletePhotoConfirmationHeader, InstallApp.CoreNew.Strings.AddComment.DeletePhotoConfirmationContent, InstallApp.CoreNew.Strings.Shared.Delete);
            if (result)
            {
                Images.Remove(image);
                await _fileSystemManager.RemoveFileAsync(image.Content);
                await _fileSystemManager.RemoveFileAsync(image.Thumbnail);
            }
        }
    }
}
