using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using AndroidPhoneSpecifics;
using AndroidPhoneSpecifics.PhoneMisc;
using GalsaNix.Services;
using GalsaNix.TalvatroUnitProtocol;
using InstallApp.CoreNew;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels;
using InstallApp.Tests.GalsaNix;
using InstallApp.Tests.Server;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;
using Ninject;
using TalvatroUnits;

namespace InstallApp.Tests
{
    /// <summary>
    /// The app as Setup joins it, on the server replacement and the stand-in units of data.json: the Ninject
    /// modules in Setup's order, MvvmCross's IoC over them, App.Initialize and the app start. The Droid module
    /// is not in the build yet, so its five services are test doubles; Dialogs answers the dialog manager.
    /// </summary>
    public class AppFixture : ServerFixture, IDisposable
    {
        public static readonly string Root = FindRoot();

        public readonly StandardKernel Kernel;
        public readonly Presenter Views = new Presenter();
        public readonly UnitPeer[] Units;
        public Func<string, object[], object> Dialogs = (name, args) => null;
        /// <summary>Answers the other doubled host services (app info, image processor, DFU module, permissions) by method name.</summary>
        public Func<string, object[], object> Host = (name, args) => null;

        public AppFixture()
        {
            global::Android.Content.Context.HostDataFolder = Path.Combine(Path.GetTempPath(), "installapp-app-" + Guid.NewGuid().ToString("N"));
            ContextProvider.CurrentActivity = new Activity();
            Units = UnitPeer.RegisterAll(Path.Combine(Root, "stubs", "TalvatroServer", "data.json"));
            Kernel = new StandardKernel(new TalvatroUnitsNinjectModule(), new global::GalsaNix.Services.ServicesNinjectModule(),
                new InstallApp.CoreNew.Services.ServicesNinjectModule(), new DalleNoServicesNinjectModule());
            foreach (var type in new[] { typeof(IAppInfoService), typeof(IImageProcessor), typeof(IExternalDFUService), typeof(IPermissionManager) })
                Kernel.Bind(type).ToConstant(typeof(Fake<>).MakeGenericType(type).GetMethod("Of").Invoke(null, new object[] { (Func<string, object[], object>)((name, args) => Host(name, args)) }));
            Kernel.Bind<IDialogManager>().ToConstant(Fake<IDialogManager>.Of((name, args) => Dialogs(name, args)));
            Mvx.IoCProvider = new NinjectProvider(Kernel);
            Mvx.RegisterSingleton<IMvxViewPresenter>(Views);
            PluginLoader.Instance.EnsureLoaded();
            new App().Initialize();
            Mvx.Resolve<IMvxAppStart>().Start();
        }

        public void Dispose()
        {
            // The app goes away: its screens stop, which cancels what they run (scans, loads).
            foreach (var screen in Views.Shown.OfType<BaseViewModel>().ToList())
                screen.OnHidden();
            foreach (var unit in Units)
                BluetoothAir.Unregister(unit);
        }

        static string FindRoot()
        {
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "InstallApp.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        /// <summary>
        /// MvvmCross's IoC provider over the Ninject kernel, as the Droid setup joins them.
        /// </summary>
        class NinjectProvider : IMvxIoCProvider
        {
            readonly IKernel kernel;

            public NinjectProvider(IKernel kernel) => this.kernel = kernel;

            public bool CanResolve<T>() where T : class => kernel.CanResolve<T>();
            public T Resolve<T>() where T : class => kernel.Get<T>();
            public object Resolve(Type type) => kernel.Get(type);
            public void RegisterSingleton<T>(T instance) where T : class => kernel.Rebind<T>().ToConstant(instance);
            public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom => kernel.Rebind<TFrom>().To<TTo>();
        }

        /// <summary>
        /// A presenter that loads each requested view model as the host's views do and keeps them as a stack.
        /// </summary>
        public class Presenter : IMvxViewPresenter
        {
            public readonly List<IMvxViewModel> Shown = new List<IMvxViewModel>();

            public IMvxViewModel Top => Shown.LastOrDefault();

            // The host's UI thread: the synchronization context the app was built on, if any.
            readonly SynchronizationContext ui = SynchronizationContext.Current;

            public T Get<T>() where T : class, IMvxViewModel => Shown.OfType<T>().LastOrDefault();

            // A view stands before the screens its view model's start opens. The host builds views on its UI
            // thread, which has a synchronization context.
            public void Show(MvxViewModelRequest request) => OnUi(() =>
            {
                var context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(context ?? new SynchronizationContext());
                var index = Shown.Count;
                try { Shown.Insert(index, new MvxViewModelLoader().LoadViewModel(request)); }
                finally { SynchronizationContext.SetSynchronizationContext(context); }
            });

            public void Close(IMvxViewModel viewModel) => OnUi(() => Shown.Remove(viewModel));

            void OnUi(Action action)
            {
                if (ui == null) action();
                else ui.Send(_ => action(), null);
            }
        }
    }
}
