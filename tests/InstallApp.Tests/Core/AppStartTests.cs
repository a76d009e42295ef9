using InstallApp.CoreNew.ViewModels;
using InstallApp.CoreNew.ViewModels.Login;
using Xunit;

namespace InstallApp.Tests.Core
{
    [Collection("BluetoothAir")]
    public class AppStartTests
    {
        [Fact]
        public void AppStartShowsMainViewModelWhichRoutesToLoginWithoutSession()
        {
            using (var app = new AppFixture())
            {
                Assert.NotNull(app.Views.Get<MainViewModel>());
                Assert.IsType<LoginViewModel>(app.Views.Top);
            }
        }
    }
}
