/*
 * Each Bind maps a service interface to its implementation, and all but two bindings are
 * InSingletonScope. So every consumer of, for example, IAppContext gets the same AppContext and
 * sees the same session state.
 */
namespace GalsaNix.Services
{
    /// <summary>
    /// Binds the GalsaNix services (loaded by the app's Setup after TalvatroUnitsNinjectModule). The phone services
    /// (ILogService, ISettingsManager, IBluetoothManager, SQLiteConnection ...) and the app's own (IAppInfoService,
    /// IImageProcessor, IFileSystemManager ...) are bound by the other parts' modules.
    /// </summary>
    public class ServicesNinjectModule : Ninject.Modules.NinjectModule
    {
        /// <summary>
        /// Ninject calls this when the module is loaded into the kernel. Bindings are only recorded
        /// here and resolved on later requests, so their order does not matter.
        /// </summary>
        public override void Load()
        {
            // There is a single AppContext per kernel, so a Reset from any service clears the
            // session for all of them.
            Bind<GalsaNix.Services.Context.IAppContext>().To<GalsaNix.Services.Context.AppContext>().InSingletonScope();

            Bind<GalsaNix.Services.Server.ITalvatroServer>().To<GalsaNix.Services.Server.TalvatroServer>().InSingletonScope();
            Bind<GalsaNix.Services.Rest.IRestService>().To<GalsaNix.Services.Rest.RestService>().InSingletonScope();
            Bind<GalsaNix.Services.Server.ITalvatroServerDateTimeHelper>().To<GalsaNix.Services.Server.TalvatroServerDateTimeHelper>().InSingletonScope();
            Bind<GalsaNix.Services.Server.IHostProvider>().To<GalsaNix.Services.Server.HostProvider>().InSingletonScope();
            Bind<GalsaNix.Services.NetworkConnectivity.INetworkConnectivityService>().To<GalsaNix.Services.NetworkConnectivity.NetworkConnectivityService>().InSingletonScope();
            Bind<GalsaNix.Services.Session.ISessionManager>().To<GalsaNix.Services.Session.SessionManager>().InSingletonScope();
            Bind<GalsaNix.Services.Settings.IAppSettings>().To<GalsaNix.Services.Settings.AppSettings>().InSingletonScope();

            Bind<GalsaNix.Services.Storage.IPhoneStorageService>().To<GalsaNix.Services.Storage.PhoneStorageService>().InSingletonScope();
            Bind<GalsaNix.Services.Storage.IDatabaseManager>().To<GalsaNix.Services.Storage.DatabaseManager>().InSingletonScope();

            Bind<GalsaNix.Services.Login.ILoginService>().To<GalsaNix.Services.Login.LoginService>().InSingletonScope();
            Bind<GalsaNix.Services.Keys.IKeysService>().To<GalsaNix.Services.Keys.KeysService>().InSingletonScope();
            Bind<GalsaNix.Services.ServerLogs.ITalvatroServerLogService>().To<GalsaNix.Services.ServerLogs.TalvatroServerLogService>().InSingletonScope();
            // No scope is given, so Ninject's default transient scope applies: each request for
            // IRegistrationService builds a new RegistrationService, and nothing held in one
            // instance carries over to the next.
            Bind<GalsaNix.Services.Registration.IRegistrationService>().To<GalsaNix.Services.Registration.RegistrationService>();
            // Transient like the binding above, so there is a new UserProfileManager per request.
            Bind<GalsaNix.Services.UserProfile.IUserProfileManager>().To<GalsaNix.Services.UserProfile.UserProfileManager>();
            Bind<GalsaNix.Services.Access.IAccessManager>().To<GalsaNix.Services.Access.AccessManager>().InSingletonScope();
            Bind<GalsaNix.Services.DoorProperties.IDoorPropertiesService>().To<GalsaNix.Services.DoorProperties.DoorPropertiesService>().InSingletonScope();
            Bind<GalsaNix.Services.OnlineOpening.IOnlineOpeningService>().To<GalsaNix.Services.OnlineOpening.OnlineOpeningService>().InSingletonScope();

            // Binding one of these interfaces again in another loaded module would leave Ninject
            // with two matches and make resolving it fail.
            Bind<GalsaNix.Services.DeviceInfo.IDeviceInfoProvider>().To<GalsaNix.Services.DeviceInfo.DeviceInfoProvider>().InSingletonScope();
            Bind<GalsaNix.Services.UiThread.IUiThreadProvider>().To<GalsaNix.Services.UiThread.UiThreadProvider>().InSingletonScope();
        }
    }
}
