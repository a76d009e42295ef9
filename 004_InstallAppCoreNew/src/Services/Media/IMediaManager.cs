/*
 * Takes a photo or picks an image, each returning a string.
 */
using System.Threading.Tasks;
using Android.Graphics;

namespace InstallApp.CoreNew.Services.Media
{
    public interface IMediaManager
    {
        Task<string> TakePhotoAsync(string fileName);

        Task<string> PickImageAsync();
    }
}
