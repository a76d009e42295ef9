/*
 * Registers MainViewModel as the view model MvvmCross shows when the app starts.
 */
using InstallApp.CoreNew.ViewModels;
using MvvmCross.Core.ViewModels;

namespace InstallApp.CoreNew
{
	public class App : MvxApplication
	{
		public override void Initialize()
		{
            RegisterAppStart<MainViewModel>();
		}
	}
}
