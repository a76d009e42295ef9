using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using AndroidPhoneSpecifics.PhoneMisc;
using GalsaNix.Services;

namespace InstallApp.Droid.Services
{
    /// <summary>
    /// The firmware update (DFU) module is a separate app: the check looks up its package and
    /// version, the install opens its store page (the module is checked again on return), and the
    /// start launches it with the session, the unit and the server to use.
    /// </summary>
    public class ExternalDFUService : IExternalDFUService
    {
        public const string PACKAGE_NAME = "installapp.droid.dfu";

        /// <summary>
        /// The lowest module version code this app works with.
        /// </summary>
        public const int MODULE_VERSION_CODE = 1;

        public const int REQUEST_CODE_VERSION = 4242;

        private readonly IContextProvider _contextProvider;

        public ExternalDFUService(IContextProvider contextProvider)
        {
            _contextProvider = contextProvider;
            Instance = this;
        }

        /// <summary>
        /// The service the activities forward the install result to.
        /// </summary>
        public static ExternalDFUService Instance { get; private set; }

        public event EventHandler<CheckResult> ModuleCheckResult;

        public void CheckModule()
        {
            CheckResult result;
            try
            {
                var info = Application.Context.PackageManager.GetPackageInfo(PACKAGE_NAME, 0);
                result = info.VersionCode >= MODULE_VERSION_CODE ? CheckResult.OK : CheckResult.WRONG_VERSION;
            }
            catch (PackageManager.NameNotFoundException)
            {
                result = CheckResult.MISSING_PACKAGE;
            }
            ModuleCheckResult?.Invoke(this, result);
        }

        public void InstallModule()
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + PACKAGE_NAME));
            ((Activity)_contextProvider.Context).StartActivityForResult(intent, REQUEST_CODE_VERSION);
        }

        public void StartModuleAsync(string sessionToken, string bluetoothAddress, long? installJobAddressId = null, string apiUrl = null, bool force = false)
        {
            var intent = Application.Context.PackageManager.GetLaunchIntentForPackage(PACKAGE_NAME);
            intent.PutExtra("sessionToken", sessionToken);
            intent.PutExtra("bluetoothAddress", bluetoothAddress);
            if (installJobAddressId.HasValue)
            {
                intent.PutExtra("installJobAddressId", installJobAddressId.Value);
            }
            intent.PutExtra("apiUrl", apiUrl);
            intent.PutExtra("force", force);
            _contextProvider.Context.StartActivity(intent);
        }

        /// <summary>
        /// Back from the store: the module is checked again and the result raised.
        /// </summary>
        public void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            CheckModule();
        }
    }
}
