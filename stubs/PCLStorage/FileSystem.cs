// Stand-in for PCLStorage: files and folders on System.IO. Paths are taken relative to the folder asked, so an
// absolute path reaches any file; local storage is the user's local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public enum CreationCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists,
        OpenIfExists
    }

    public enum NameCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists
    }

    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    public static class PortablePath
    {
        public static string Combine(params string[] paths) => System.IO.Path.Combine(paths);
    }

    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        public IFolder LocalStorage { get; } = new Folder(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));
    }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess);
        Task DeleteAsync();
        Task RenameAsync(string newName, NameCollisionOption collisionOption);
        Task MoveAsync(string newPath, NameCollisionOption collisionOption);
    }

    public interface IFolder
    {
        string Path { get; }
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
        Task<IFile> GetFileAsync(string name);
        Task<IList<IFile>> GetFilesAsync();
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
        Task<IFolder> GetFolderAsync(string name);
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);
    }

    internal class Folder : IFolder
    {
        public Folder(string path)
        {
            Path = path;
        }

        public string Path { get; }

        private string Full(string name) => System.IO.Path.Combine(Path, name);

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            var path = Full(name);
            return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }

        /// <summary>
        /// Like the other methods of this class, this throws at the call instead of returning a
        /// faulted task, because it is not async. PCLStorage's methods are async, so their errors
        /// come out of the awaited task.
        /// </summary>
        public Task<IFile> GetFileAsync(string name)
        {
            var path = Full(name);
            if (!File.Exists(path))
                throw new FileNotFoundException(path);
            return Task.FromResult<IFile>(new FileItem(path));
        }

        public Task<IList<IFile>> GetFilesAsync()
        {
            return Task.FromResult<IList<IFile>>(Directory.GetFiles(Path).Select(path => (IFile)new FileItem(path)).ToList());
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            var path = Unique(Full(desiredName), option, File.Exists);
            if (!(File.Exists(path) && option == CreationCollisionOption.OpenIfExists))
                File.WriteAllBytes(path, new byte[0]);
            return Task.FromResult<IFile>(new FileItem(path));
        }

        public Task<IFolder> GetFolderAsync(string name)
        {
            var path = Full(name);
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException(path);
            return Task.FromResult<IFolder>(new Folder(path));
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
        {
            var path = Unique(Full(desiredName), option, Directory.Exists);
            if (Directory.Exists(path) && option == CreationCollisionOption.ReplaceExisting)
                Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new Folder(path));
        }

        /// <summary>Applies the collision option to a path that may be taken.</summary>
        internal static string Unique(string path, CreationCollisionOption option, Func<string, bool> exists)
        {
            if (!exists(path))
                return path;
            switch (option)
            {
                case CreationCollisionOption.FailIfExists:
                    throw new IOException($"{path} exists");
                case CreationCollisionOption.GenerateUniqueName:
                    var directory = System.IO.Path.GetDirectoryName(path);
                    var name = System.IO.Path.GetFileNameWithoutExtension(path);
                    var extension = System.IO.Path.GetExtension(path);
                    var number = 2;
                    string candidate;
                    while (exists(candidate = System.IO.Path.Combine(directory, $"{name} ({number}){extension}")))
                        number++;
                    return candidate;
                default:
                    return path;
            }
        }
    }

    internal class FileItem : IFile
    {
        public FileItem(string path)
        {
            Path = path;
        }

        public string Name => System.IO.Path.GetFileName(Path);

        public string Path { get; private set; }

        public Task<Stream> OpenAsync(FileAccess fileAccess)
        {
            return Task.FromResult<Stream>(fileAccess == FileAccess.Read
                ? File.OpenRead(Path)
                : new FileStream(Path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite));
        }

        public Task DeleteAsync()
        {
            File.Delete(Path);
            return Task.CompletedTask;
        }

        public Task RenameAsync(string newName, NameCollisionOption collisionOption)
        {
            return MoveAsync(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path), newName), collisionOption);
        }

        public Task MoveAsync(string newPath, NameCollisionOption collisionOption)
        {
            newPath = Folder.Unique(newPath, (CreationCollisionOption)collisionOption, File.Exists);
            File.Move(Path, newPath, collisionOption == NameCollisionOption.ReplaceExisting);
            Path = newPath;
            return Task.CompletedTask;
        }
    }
}
