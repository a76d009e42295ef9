using Android.App;
using GalsaNix.Services;

namespace InstallApp.Droid.Services
{
    /// <summary>
    /// The app's name, version and files folder as the Android package gives them. The app sends no
    /// API key.
    /// </summary>
    public class AppInfoService : IAppInfoService
    {
        public string AppVersion => Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;

        public string AppName => Application.Context.GetString(Resource.String.app_name);

        public string ApiKey => string.Empty;

        public string AppFolder => Application.Context.FilesDir.AbsolutePath;
    }
}
