/*
 * Registers five Android service implementations with Ninject, each bound to its core interface in
 * singleton scope, so every resolution of IDialogManager shares one DialogManager and its
 * remembered dialog fields.
 */
using InstallApp.CoreNew.Services;
using GalsaNix.Services;
using Ninject.Modules;

namespace InstallApp.Droid.Services
{
    public class ServicesNinjectModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IAppInfoService>().To<AppInfoService>().InSingletonScope();
            Bind<IDialogManager>().To<DialogManager>().InSingletonScope();
            Bind<IImageProcessor>().To<ImageProcessor>().InSingletonScope();
            Bind<IExternalDFUService>().To<ExternalDFUService>().InSingletonScope();
            Bind<IPermissionManager>().To<PermissionManager>().InSingletonScope();

        }
    }
}
