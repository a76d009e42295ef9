/*
 * Checks permissions synchronously, or checks and requests them asynchronously.
 */
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services
{
    public interface IPermissionManager
    {
        Task<bool> CheckAndRequestPermissionsAsync();
        bool CheckPermissions();
    }
}
