/*
 * Uses the cross-platform media plugin to take a camera photo or pick an image from the gallery,
 * returning the file's path. CrossMedia is initialized before each call, and a null result means
 * the plugin returned no file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services.Media;
using PCLStorage;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FileAccess = PCLStorage.FileAccess;

namespace InstallApp.CoreNew.Services.Media
{
    public class MediaManager : IMediaManager
    {
        public async Task<string> TakePhotoAsync(string fileName)
        {
            await CrossMedia.Current.Initialize();
            // Name sets the file name under which the plugin stores the photo.
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Name = fileName });

            return file?.Path;
        }

        public async Task<string> PickImageAsync()
        {
            await CrossMedia.Current.Initialize();
            MediaFile result = await CrossMedia.Current.PickPhotoAsync();

            return result?.Path;
        }
    }
}
