using System;
using Android.App;
using InstallApp.Droid.Views;
using InstallApp.Droid.Views.Wizard;
using InstallApp.Droid.Views.Wizard.BaseWizards;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;

namespace InstallApp.Droid
{
    /// <summary>
    /// Shows view models in the one MainView: the MainView activity itself is started with the
    /// request; wizard steps go into the wizard host shown, and every other screen into MainView's
    /// content frame, first screens (login, dashboard) as the root of the back stack.
    /// </summary>
    public class AndroidPresenter : IMvxAndroidViewPresenter
    {
        private static Activity TopActivity => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        private static MainView MainView => TopActivity as MainView ?? throw new InvalidOperationException("MainView is not shown");

        public void Show(MvxViewModelRequest request)
        {
            var viewType = MvxViewsContainer.GetViewType(request.ViewModelType);
            if (typeof(Activity).IsAssignableFrom(viewType))
            {
                TopActivity.StartActivity(MvxViewsContainer.IntentFor(request));
                return;
            }

            var fragment = (BaseFragmentView)Activator.CreateInstance(viewType);
            fragment.ViewModel = new MvxViewModelLoader().LoadViewModel(request);
            if (fragment is BaseWizardView)
            {
                MainView.ReplaceWizardFragment(fragment);
            }
            else
            {
                MainView.ReplaceFragment(fragment, !fragment.IsFirstFragment);
            }
        }

        /// <summary>
        /// Closes the screen on top: a wizard step goes back to the previous step, or leaves the
        /// wizard from its first step; MainViewModel closes MainView. The view model's own back
        /// handling is not asked.
        /// </summary>
        public void Close(IMvxViewModel viewModel)
        {
            var mainView = MainView;
            if (mainView.ViewModel == viewModel)
            {
                mainView.Close();
                return;
            }

            var wizard = mainView.FragmentManager.FindFragmentByTag(nameof(WizardView));
            if (typeof(BaseWizardView).IsAssignableFrom(MvxViewsContainer.GetViewType(viewModel.GetType())) && wizard != null && wizard.ChildFragmentManager.BackStackEntryCount > 0)
            {
                wizard.ChildFragmentManager.PopBackStack();
                return;
            }

            mainView.OnBackPressedForce();
        }

        public void ChangePresentation(MvxPresentationHint hint)
        {
        }
    }
}
