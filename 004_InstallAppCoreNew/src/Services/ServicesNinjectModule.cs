/*
 * Registers the core's service interfaces with Ninject, all 15 of them in singleton scope. Each
 * interface has one implementation per kernel, so state is shared by every consumer. One example
 * is the JobsService event subscribers. Ninject calls Load when the module is added to a kernel.
 * The order of the bindings does not matter.
 */
using GalsaNix.Services.FileSystem;
using InstallApp.CoreNew.Services.CommentsAndQuestions;
using InstallApp.CoreNew.Services.FileSystem;
using InstallApp.CoreNew.Services.LinkedAddressesManagement;
using InstallApp.CoreNew.Services.Media;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.Services.QR;
using InstallApp.CoreNew.Services.SettingsService;
using InstallApp.CoreNew.Services.ToolBundles;
using Ninject.Modules;

namespace InstallApp.CoreNew.Services
{
    /// <summary>
    /// Binds the core's own services. All are singletons: several subscribe to login events or keep
    /// caches in their constructors. View models and dashboard commands are concrete and resolved
    /// as they are, one per request.
    /// </summary>
    public class ServicesNinjectModule : NinjectModule
    {
        /// <summary>
        /// Binding the same interface a second time would leave two bindings, and resolving a
        /// single instance would then fail.
        /// </summary>
        public override void Load()
        {
            Bind<ICommentsAndQuestionsService>().To<CommentsAndQuestionsService>().InSingletonScope();
            Bind<IFileSystemManager>().To<FileSystemManager>().InSingletonScope();
            Bind<IFirmwareUpdateCommunicationServiceFactory>().To<FirmwareUpdateCommunicationServiceFactory>().InSingletonScope();
            Bind<IFirmwareUpdateService>().To<FirmwareUpdateService>().InSingletonScope();
            // As a singleton, this one instance holds the InstallJobAddressChanged subscribers for
            // every view.
            Bind<IJobsService>().To<JobsService>().InSingletonScope();
            Bind<ILinkedAddressesManager>().To<LinkedAddressesManager>().InSingletonScope();
            Bind<IMediaManager>().To<MediaManager>().InSingletonScope();
            Bind<INotificationsManager>().To<NotificationsManager>().InSingletonScope();
            // OfflineStrategy keeps no fields, so one shared instance is enough.
            Bind<IOfflineStrategy>().To<OfflineStrategy>().InSingletonScope();
            Bind<IPerformedActionsService>().To<PerformedActionsService>().InSingletonScope();
            Bind<IQRScanner>().To<QRScanner>().InSingletonScope();
            Bind<ISynchronizationService>().To<SynchronizationService>().InSingletonScope();
            Bind<ITalvatroSettingsService>().To<TalvatroSettingsService>().InSingletonScope();
            Bind<IToolBundlesService>().To<ToolBundlesService>().InSingletonScope();
            Bind<IUnitsManager>().To<UnitsManager>().InSingletonScope();
        }
    }
}
