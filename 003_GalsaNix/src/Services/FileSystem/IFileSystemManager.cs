using System.Collections.Generic;
using System.Threading.Tasks;


namespace GalsaNix.Services.FileSystem
{
    /// <summary>
    /// Manager to work with the file system
    /// </summary>
    public interface IFileSystemManager
    {
        /// <summary>
        /// Copies file to talvatro images folder and returns new filename.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>New filename</returns>
        Task<string> CopyToTalvatroImagesFolderAsync(string file);

        /// <summary>
        /// Renames a file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="newName">The new name.</param>
        /// <returns></returns>
        Task<string> RenameFile(string filePath, string newName);

        /// <summary>
        /// Saves the file to talvatro thumbs folder asynchronous.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="data">The data.</param>
        /// <returns>Returns the name of saved file</returns>
        Task<string> SaveToTalvatroThumbsFolderAsync(string file, byte[] data);

        /// <summary>
        /// Saves the file to talvatro door instructions folder asynchronous.
        /// </summary>
        /// <param name="file">The file name.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// Returns the name of saved file
        /// </returns>
        Task<string> SaveToTalvatroDoorInstructionsFolderAsync(string file, byte[] data);

        /// <summary>
        /// Gets the name of door instruction file.
        /// </summary>
        /// <param name="filename">The name of the door instruction file.</param>
        /// <returns>
        /// Path to the file
        /// </returns>
        Task<string> GetDoorInstructionsFilePathAsync(string filename);

        /// <summary>
        /// Cleanups the door instructions.
        /// </summary>
        /// <param name="filesToKeep">Name of the files to keep.</param>
        /// <returns></returns>
        Task CleanupDoorInstructions(IEnumerable<string> filesToKeep);

        /// <summary>
        /// Filters the specified files to download.
        /// </summary>
        /// <param name="filesToDownload">The files to download.</param>
        /// <returns></returns>
        Task<IEnumerable<string>> FilterToDownload(IEnumerable<string> filesToDownload);

        /// <summary>
        /// Removes the file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        Task RemoveFileAsync(string file);
    }
}
