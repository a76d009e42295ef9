// Stand-in for Plugin.Media (camera and gallery): a plain stand-in. The host sets PhotoSource, which gives the
// path of the photo file the person chose (null when they cancel); a taken photo is copied under the name asked,
// a picked one into a folder of its own.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new Media();

        /// <summary>The host's seam: gives the path of the photo file the person chose, or null.</summary>
        public static Func<Task<string>> PhotoSource { get; set; }

        private class Media : IMedia
        {
            public Task<bool> Initialize() => Task.FromResult(true);

            public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                var source = await ChooseAsync();
                if (source == null)
                    return null;
                var folder = Path.Combine(Path.GetTempPath(), "Camera");
                Directory.CreateDirectory(folder);
                var path = Path.Combine(folder, options?.Name ?? Path.GetFileName(source));
                File.Copy(source, path, true);
                return new MediaFile(path);
            }

            /// <summary>The picked photo is copied, as the gallery hands the app a copy: the app may delete the file it gets.</summary>
            public async Task<MediaFile> PickPhotoAsync()
            {
                var source = await ChooseAsync();
                if (source == null)
                    return null;
                var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Gallery", Guid.NewGuid().ToString("N"))).FullName;
                var path = Path.Combine(folder, Path.GetFileName(source));
                File.Copy(source, path, true);
                return new MediaFile(path);
            }

            private static async Task<string> ChooseAsync()
            {
                var path = PhotoSource == null ? null : await PhotoSource();
                return path != null && File.Exists(path) ? path : null;
            }
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<bool> Initialize();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync();
    }

    public class StoreCameraMediaOptions
    {
        public string Name { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
