using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services.Media
{
    public interface IMediaManager
    {
        Task<string> TakePhotoAsync(string fileName);

        Task<string> PickImageAsync();
    }
}
