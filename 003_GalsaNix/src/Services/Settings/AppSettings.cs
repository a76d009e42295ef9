/*
 * App-level settings. The corporate/private type and the logged-in-ever flag persist through the
 * phone settings store, culture comes from the current thread, and the version and update URL stay
 * in memory.
 */
using System.Globalization;
using GalsaNix.Services.Storage;

namespace GalsaNix.Services.Settings
{
    internal class AppSettings : IAppSettings
    {
        private readonly string CorporatePrivateTypeKey = "CorporatePrivateTypeKey";
        private readonly string HasEverSuccessfullyLoggedInKey = "HasEverSuccessfullyLoggedInKey";

        private readonly IPhoneStorageService PhoneStorageService;

        public AppSettings(IPhoneStorageService phoneStorageService)
        {
            PhoneStorageService = phoneStorageService;
        }

        public CorporatePrivateType Type
        {
            // Stored as an int and cast back, so any stored number becomes a CorporatePrivateType
            // even if no member has that value.
            get => (CorporatePrivateType)PhoneStorageService.ReadSetting<int>(CorporatePrivateTypeKey);
            set => PhoneStorageService.SaveSetting(CorporatePrivateTypeKey, (int)value);
        }

        public CultureInfo CultureInfo
        {
            get
            {
                return CultureInfo.CurrentCulture;
            }
        }

        /// <summary>
        /// Not persisted; the value is lost along with this instance.
        /// </summary>
        public string LastVersion { get; set; }

        public bool HasEverSuccessfullyLoggedIn
        {
            get => PhoneStorageService.ReadSetting<bool>(HasEverSuccessfullyLoggedInKey);
            set => PhoneStorageService.SaveSetting(HasEverSuccessfullyLoggedInKey, value);
        }

        public string UpdateURL { get; set; }
    }
}
