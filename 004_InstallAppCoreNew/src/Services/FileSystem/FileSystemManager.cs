/*
 * Keeps image files in the app's local storage through PCLStorage, under an Images folder with
 * Thumbs and DoorInstructions subfolders derived from the app folder. Every method here that
 * writes into, moves into or lists these folders first calls CreateImagesFoldersAsync, so all
 * three exist beforehand. Incoming images are moved into Images, while thumbnails and
 * door-instruction files are written from byte arrays. The door-instruction folder is synced with
 * an external list by deleting unlisted files and filtering out names already on the device. Paths
 * come back as strings, with null when a source file is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalsaNix.Services;
using GalsaNix.Services.FileSystem;
using PCLStorage;

namespace InstallApp.CoreNew.Services.FileSystem
{
    using FileSystem = PCLStorage.FileSystem;

    public class FileSystemManager : IFileSystemManager
    {
        private readonly IAppInfoService _appInfoService;

        public FileSystemManager(IAppInfoService appInfoService)
        {
            _appInfoService = appInfoService;
        }

        /// <summary>
        /// Recomputed on each access from the current AppFolder; Thumbs and DoorInstructions nest
        /// inside this folder.
        /// </summary>
        private string ImagesFolder => PortablePath.Combine(_appInfoService.AppFolder, "Images");
        private string ThumbsFolder => PortablePath.Combine(ImagesFolder, "Thumbs");
        private string DoorInstructionsFolder => PortablePath.Combine(ImagesFolder, "DoorInstructions");

        /// <summary>
        /// Moves rather than copies, so the file no longer exists at its old path, and any file
        /// with the same name already in Images is replaced. Returns null when the source is
        /// missing.
        /// </summary>
        public async Task<string> CopyToTalvatroImagesFolderAsync(string file)
        {
            if (await FileSystem.Current.LocalStorage.CheckExistsAsync(file) == ExistenceCheckResult.NotFound)
            {
                return null;
            }

            await CreateImagesFoldersAsync();

            var fileObject = await FileSystem.Current.LocalStorage.GetFileAsync(file);

            if (fileObject == null)
            {
                return null;
            }

            var newPath = PortablePath.Combine(ImagesFolder, fileObject.Name);

            await fileObject.MoveAsync(newPath, NameCollisionOption.ReplaceExisting);
            
            return newPath;
        }

        public async Task<string> RenameFile(string filePath, string newName)
        {
            if (await FileSystem.Current.LocalStorage.CheckExistsAsync(filePath) ==
                ExistenceCheckResult.NotFound)
            {
                return null;
            }

            var fileObject = await FileSystem.Current.LocalStorage.GetFileAsync(filePath);

            if (fileObject == null)
            {
                return null;
            }

            // FailIfExists makes the rename fail instead of overwriting when newName is already
            // taken in the same folder.
            await fileObject.RenameAsync(newName, NameCollisionOption.FailIfExists);

            return fileObject.Path;
        }

        public async Task<string> SaveToTalvatroThumbsFolderAsync(string fileName, byte[] data)
        {
            await CreateImagesFoldersAsync();

            var folder = await FileSystem.Current.LocalStorage.GetFolderAsync(ThumbsFolder);
            // ReplaceExisting overwrites a thumbnail of the same name, so saving again under a
            // name replaces its content.
            var fileObject = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);

            using (var stream = await fileObject.OpenAsync(FileAccess.ReadAndWrite))
            {
                stream.Write(data, 0, data.Length);
            }
            return fileObject.Path;
        }

        /// <summary>
        /// A missing file is ignored, so removing the same path twice does nothing the second time.
        /// </summary>
        public async Task RemoveFileAsync(string file)
        {
            if (await FileSystem.Current.LocalStorage.CheckExistsAsync(file) ==
                ExistenceCheckResult.NotFound)
            {
                return;
            }

            var fileObject = await FileSystem.Current.LocalStorage.GetFileAsync(file);

            if (fileObject == null)
            {
                return;
            }
            
            await fileObject.DeleteAsync();
        }

        /// <summary>
        /// Each folder is checked on its own, so a partly created tree gets completed; Images comes
        /// first because the other two nest inside it. OpenIfExists also tolerates a folder
        /// appearing between the check and the create.
        /// </summary>
        private async Task CreateImagesFoldersAsync()
        {
            if (await FileSystem.Current.LocalStorage.CheckExistsAsync(ImagesFolder) == ExistenceCheckResult.NotFound)
            {
                await FileSystem.Current.LocalStorage.CreateFolderAsync(ImagesFolder, CreationCollisionOption.OpenIfExists);
            }

            if (await FileSystem.Current.LocalStorage.CheckExistsAsync(ThumbsFolder) == ExistenceCheckResult.NotFound)
            {
                await FileSystem.Current.LocalStorage.CreateFolderAsync(ThumbsFolder, CreationCollisionOption.OpenIfExists);
            }

            if (await FileSystem.Current.LocalStorage.CheckExistsAsync(DoorInstructionsFolder) == ExistenceCheckResult.NotFound)
            {
                await FileSystem.Current.LocalStorage.CreateFolderAsync(DoorInstructionsFolder, CreationCollisionOption.OpenIfExists);
            }
        }

        public async Task<string> SaveToTalvatroDoorInstructionsFolderAsync(string fileName, byte[] data)
        {
            await CreateImagesFoldersAsync();

            var folder = await FileSystem.Current.LocalStorage.GetFolderAsync(DoorInstructionsFolder);
            var fileObject = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);

            using (var stream = await fileObject.OpenAsync(FileAccess.ReadAndWrite))
            {
                stream.Write(data, 0, data.Length);
            }
            return fileObject.Path;
        }

        /// <summary>
        /// Compares by file name only: every file in DoorInstructions whose name is not in
        /// filesToKeep is deleted, so an empty list clears the folder. filesToKeep is searched once
        /// per file, so a materialized collection avoids re-running a lazy query.
        /// </summary>
        public async Task CleanupDoorInstructions(IEnumerable<string> filesToKeep)
        {
            await CreateImagesFoldersAsync();

            var folder = await FileSystem.Current.LocalStorage.GetFolderAsync(DoorInstructionsFolder);

            var files = await folder.GetFilesAsync();

            foreach (var file in files)
            {
                if (!filesToKeep.Contains(file.Name))
                {
                    await file.DeleteAsync();
                }
            }
        }

        /// <summary>
        /// Except drops duplicates and is evaluated lazily when the result is enumerated. For
        /// example, ["a.pdf","b.pdf","a.pdf"] with b.pdf already on the device gives ["a.pdf"].
        /// </summary>
        public async Task<IEnumerable<string>> FilterToDownload(IEnumerable<string> filesToDownload)
        {
            await CreateImagesFoldersAsync();

            var folder = await FileSystem.Current.LocalStorage.GetFolderAsync(DoorInstructionsFolder);

            var filesAtDevice = (await folder.GetFilesAsync()).Select(f => f.Name);

            return filesToDownload.Except(filesAtDevice);
        }

        /// <summary>
        /// Unlike the other door-instruction methods it neither creates the folders nor checks that
        /// the file exists; it only builds the path for a name saved there.
        /// </summary>
        public async Task<string> GetDoorInstructionsFilePathAsync(string filename)
        {
            var folder = await FileSystem.Current.LocalStorage.GetFolderAsync(DoorInstructionsFolder);

            return folder.Path + "/" + filename;
        }
    }
}
