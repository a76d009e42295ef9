/*
 * Configures the MvvmCross startup for the Android app. It supplies the app object, the debug
 * trace and the view presenter that the framework asks for. It builds the dependency container
 * from five Ninject modules. Before the framework's default binding targets are added, it
 * registers two custom targets, so layouts can bind "Text" on CustomEditText and
 * "OldSchoolBackground" on any Android view.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using AndroidPhoneSpecifics;
using GalsaNix;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.Services;
using InstallApp.CoreNew;
using InstallApp.CoreNew.Helpers;
using InstallApp.CoreNew.Services;
using InstallApp.Droid.Controls;
using InstallApp.Droid.Helpers;
using InstallApp.Droid.Services;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Views;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Platform;
using Ninject.Modules;

namespace InstallApp.Droid
{
    public class Setup : MvxAndroidSetup
    {
        public Setup(Context applicationContext)
            : base(applicationContext)
        {
        }

        protected override IMvxApplication CreateApp() => new App();

        protected override IMvxTrace CreateDebugTrace() => new DebugTrace();

        protected override IMvxAndroidViewPresenter CreateViewPresenter() => new AndroidPresenter();

        /// <summary>
        /// Each module adds its own registrations to one Ninject-backed provider. Three of the
        /// modules are separate types named ServicesNinjectModule, told apart only by their
        /// namespaces.
        /// </summary>
        protected override IMvxIoCProvider CreateIocProvider()
        {
            var ioCModules = new List<INinjectModule>
            {
                new TalvatroUnitsNinjectModule(),
                new GalsaNix.Services.ServicesNinjectModule(),
                new Services.ServicesNinjectModule(),
                new InstallApp.CoreNew.Services.ServicesNinjectModule(),
                new DalleNoServicesNinjectModule(),
            };
            return new NinjectMvxIocProvider(ioCModules.ToArray());
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // These custom factories are registered before base.FillTargetFactories adds the
            // framework's defaults.
            registry.RegisterCustomBindingFactory<CustomEditText>("Text", editText => new CustomEditTextBinding(editText));
            registry.RegisterCustomBindingFactory<Android.Views.View>("OldSchoolBackground", view => new OldSchoolBackgroundBinding(view));
            base.FillTargetFactories(registry);
        }
    }
}
