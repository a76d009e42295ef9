using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.Content.PM;
using AndroidPhoneSpecifics.PhoneMisc;
using InstallApp.CoreNew;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels;
using InstallApp.Droid;
using InstallApp.Droid.Helpers;
using InstallApp.Droid.Services;
using InstallApp.Tests.GalsaNix;
using InstallApp.Tests.Server;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Plugins.Messenger;
using Ninject;
using TalvatroUnits;

namespace InstallApp.Tests
{
    /// <summary>
    /// The app as Setup joins it, on the server replacement and the stand-in units of data.json: Setup's own
    /// IoC provider (its five Ninject modules in its order, 005's Droid services included), App.Initialize and
    /// the app start, with the DFU module app installed on the phone. View models run on the test's thread.
    /// Only the dialog manager is a test double, so that Dialogs answers each dialog within the call
    /// (the real one shows its dialogs on the Android stand-in and completes when they are tapped).
    /// </summary>
    public class AppFixture : ServerFixture, IDisposable
    {
        public static readonly string Root = FindRoot();

        public readonly StandardKernel Kernel;
        public readonly Presenter Views = new Presenter();
        public readonly UnitPeer[] Units;
        public Func<string, object[], object> Dialogs = (name, args) => null;

        public AppFixture()
        {
            global::Android.Content.Context.HostDataFolder = Path.Combine(Path.GetTempPath(), "installapp-app-" + Guid.NewGuid().ToString("N"));
            ContextProvider.CurrentActivity = new Activity();
            PackageManager.Install(ExternalDFUService.PACKAGE_NAME, "1.0", ExternalDFUService.MODULE_VERSION_CODE);
            Units = UnitPeer.RegisterAll(Path.Combine(Root, "stubs", "TalvatroServer", "data.json"));
            var provider = new FixtureSetup().IocProvider;
            Kernel = (StandardKernel)provider.Kernel;
            Kernel.Rebind<IDialogManager>().ToConstant(Fake<IDialogManager>.Of((name, args) => Dialogs(name, args)));
            Mvx.IoCProvider = provider;
            MvxMainThreadDispatcher.Instance = null;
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
        /// The app's Setup, for the IoC provider it builds.
        /// </summary>
        sealed class FixtureSetup : Setup
        {
            public FixtureSetup() : base(Application.Context)
            {
            }

            public NinjectMvxIocProvider IocProvider => (NinjectMvxIocProvider)CreateIocProvider();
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

            // A closed view stops, as the host's views do: its view model is hidden (its scans and loads end).
            public void Close(IMvxViewModel viewModel) => OnUi(() =>
            {
                if (Shown.Remove(viewModel))
                    (viewModel as BaseViewModel)?.OnHidden();
            });

            void OnUi(Action action)
            {
                if (ui == null) action();
                else ui.Send(_ => action(), null);
            }
        }
    }
}
