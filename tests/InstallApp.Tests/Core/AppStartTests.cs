using System;
using System.Collections.Generic;
using GalsaNix.Services;
using GalsaNix.Services.Context;
using GalsaNix.Services.DeviceInfo;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Login;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using GalsaNix.Services.Storage;
using GalsaNix.TalvatroUnitProtocol;
using InstallApp.CoreNew;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels;
using InstallApp.CoreNew.ViewModels.Login;
using InstallApp.Tests.GalsaNix;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;
using Ninject;
using SQLite;
using Xunit;

namespace InstallApp.Tests.Core
{
    public class AppStartTests
    {
        /// <summary>
        /// Test helper: the IoC provider over the Ninject kernel, as the Droid setup joins them.
        /// </summary>
        class NinjectProvider : IMvxIoCProvider
        {
            public readonly IKernel Kernel;

            public NinjectProvider(IKernel kernel) => Kernel = kernel;

            public bool CanResolve<T>() where T : class => Kernel.CanResolve<T>();
            public T Resolve<T>() where T : class => Kernel.Get<T>();
            public object Resolve(Type type) => Kernel.Get(type);
            public void RegisterSingleton<T>(T instance) where T : class => Kernel.Rebind<T>().ToConstant(instance);
            public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom => Kernel.Rebind<TFrom>().To<TTo>();
        }

        /// <summary>
        /// Test helper: a presenter that loads each requested view model, as the host's views do.
        /// </summary>
        class LoadingPresenter : IMvxViewPresenter
        {
            public readonly List<Type> Requested = new List<Type>();
            public readonly List<IMvxViewModel> Shown = new List<IMvxViewModel>();

            public void Show(MvxViewModelRequest request)
            {
                Requested.Add(request.ViewModelType);
                Shown.Add(new MvxViewModelLoader().LoadViewModel(request));
            }

            public void Close(IMvxViewModel viewModel) => Shown.Remove(viewModel);
        }

        [Fact]
        public void AppStartShowsMainViewModelWhichRoutesToLoginWithoutSession()
        {
            var kernel = new StandardKernel(new TalvatroUnitsNinjectModule(), new global::GalsaNix.Services.ServicesNinjectModule(), new InstallApp.CoreNew.Services.ServicesNinjectModule());
            // Services the modules of 001 and 005 bind, not joined here.
            foreach (var type in new[] { typeof(ILogService), typeof(IDialogManager), typeof(IAppInfoService), typeof(IPermissionManager), typeof(ISettingsManager),
                typeof(IImageProcessor), typeof(IBluetoothManager) })
                kernel.Bind(type).ToConstant(typeof(Fake<>).MakeGenericType(type).GetMethod("Of").Invoke(null, new object[] { null }));
            kernel.Bind<SQLiteConnection>().ToConstant(new SQLiteConnection(":memory:"));
            var presenter = new LoadingPresenter();
            Mvx.IoCProvider = new NinjectProvider(kernel);
            Mvx.RegisterSingleton<IMvxViewPresenter>(presenter);
            PluginLoader.Instance.EnsureLoaded();

            new App().Initialize();
            Mvx.Resolve<IMvxAppStart>().Start();

            Assert.Equal(new[] { typeof(MainViewModel), typeof(LoginViewModel) }, presenter.Requested);
            Assert.Equal(2, presenter.Shown.Count);
        }
    }
}
