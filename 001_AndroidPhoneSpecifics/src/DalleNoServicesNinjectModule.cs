/*
 * Registers the Android implementations of the app's services with Ninject. Each interface
 * resolves to one shared instance for the kernel's lifetime. The database connection is the
 * exception: it is built by a factory method each time it is requested.
 */
using System;
using AndroidPhoneSpecifics.TalvatroUnits;
using Ninject.Activation;
using System.IO;
using AndroidPhoneSpecifics.PhoneMisc;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Storage;
using Ninject.Modules;
using SQLite;

namespace AndroidPhoneSpecifics
{
    /// <summary> Defines the talvatro access lib services ninject module. </summary>
    public class DalleNoServicesNinjectModule : NinjectModule
    {
        /// <summary> Loads this object. </summary>
        public override void Load()
        {
            Bind<IContextProvider>().To<ContextProvider>().InSingletonScope();
            Bind<IBluetoothManager>().To<BluetoothManager>().InSingletonScope();
            Bind<ISettingsManager>().To<SettingsManager>().InSingletonScope();
            
            Bind<ITalvatroUnitConnectionService>().To<TalvatroUnitConnectionService>().InSingletonScope();
            // Both interfaces are bound in one call, so resolving either of them returns the same
            // TalvatroUnitDiscoveryService instance.
            Bind<ITalvatroUnitDiscoveryService, ITalvatroUnitRssiTracker>().To<TalvatroUnitDiscoveryService>().InSingletonScope();
            Bind<ISupportedCommandsManager>().To<SupportedCommandsManager>().InSingletonScope();
            

            Bind<IPhoneHardwareService>().To<PhoneHardwareService>().InSingletonScope();

            // Rebind removes any binding already registered for ILogService before adding this
            // one; plain Bind would leave both bindings in place.
            Rebind<ILogService>().To<LogService>().InSingletonScope();

            // No scope is given, so Ninject's default transient scope applies: every resolution
            // opens a new connection to talvatro.db in the personal folder.
            Bind<SQLiteConnection>().ToMethod(delegate(IContext context)
                {
                    var dbLocation = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "talvatro.db");
                    var connection = new SQLiteConnection(dbLocation);
                    return connection;
                });
        }
    }
}
