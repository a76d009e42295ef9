using System;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using InstallApp.CoreNew.ViewModels.Dashboard;
using InstallApp.CoreNew.ViewModels.Login;
using InstallApp.Droid;
using InstallApp.Droid.Services;
using InstallApp.Droid.Views;
using InstallApp.Droid.Views.Dashboard;
using InstallApp.Droid.Views.Login;
using InstallApp.Tests.Server;
using Xunit;

namespace InstallApp.Tests.Droid
{
    [Collection("BluetoothAir")]
    public class SetupTests
    {
        [Fact]
        public void LauncherRunsSetupAndTheBoundLoginScreenLogsInToTheDashboard()
        {
            new ServerFixture();
            global::Android.Content.Context.HostDataFolder = Path.Combine(Path.GetTempPath(), "installapp-droid-" + Guid.NewGuid().ToString("N"));
            PackageManager.Install(ExternalDFUService.PACKAGE_NAME, "1.0", ExternalDFUService.MODULE_VERSION_CODE);

            AndroidHost.StartMainLauncher(typeof(Setup).Assembly);

            var main = Assert.IsType<MainView>(Shown(() => AndroidHost.CurrentActivity as MainView));
            var login = Assert.IsType<LoginView>(Shown(() => main.FragmentManager.FindFragmentById(Resource.Id.contentFrame) as LoginView));
            var viewModel = Assert.IsType<LoginViewModel>(login.ViewModel);
            AndroidHost.UiThread.Run(() =>
            {
                login.View.FindViewById<EditText>(Resource.Id.loginEdit).Text = "tech1";
                login.View.FindViewById<EditText>(Resource.Id.passwordEditText).Text = "tech1pass";
                login.View.FindViewById<EditText>(Resource.Id.customerEditText).Text = "1";
                login.View.FindViewById<CheckBox>(Resource.Id.privacyPolicyChckbox).PerformClick();
            });
            Assert.Equal("tech1", viewModel.LoginName);
            Assert.True(viewModel.PrivacyPolicy);

            AndroidHost.UiThread.Run(() => login.View.FindViewById<Button>(Resource.Id.loginButton).PerformClick());
            var dashboard = Assert.IsType<DashboardView>(Shown(() => main.FragmentManager.FindFragmentById(Resource.Id.contentFrame) as DashboardView));
            Assert.IsType<DashboardViewModel>(dashboard.ViewModel);
            AndroidHost.UiThread.Run(() => main.Finish());
        }

        /// <summary>
        /// What the probe finds on the UI thread once it has settled, waiting for network answers (10 s at most).
        /// </summary>
        static T Shown<T>(Func<T> probe) where T : class
        {
            for (var i = 0; i < 100; i++)
            {
                AndroidHost.UiThread.WaitIdle();
                if (AndroidHost.UiThread.Run(probe) is T found)
                    return found;
            }
            return null;
        }
    }
}
