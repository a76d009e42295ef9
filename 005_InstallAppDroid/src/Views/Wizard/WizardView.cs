/*
 * Abstract host fragment for a wizard that shows one step at a time in its child content frame.
 * ReplaceWizardFragment swaps the current step for a new one. It keeps the previous step on the
 * back stack only when a step was already showing and the new step's view model sets HasBackStack.
 * Back presses go to the current step first, then pop the child stack, then pop the activity's
 * stack, and the up arrow takes the same path.
 */
using Android.App;
using Android.Views;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using InstallApp.Droid.Views.Wizard.BaseWizards;

namespace InstallApp.Droid.Views.Wizard
{
    public abstract class WizardView : BaseFragmentView
    {
        protected override int LayoutId => Resource.Layout.WizardView;

        public void ReplaceWizardFragment(BaseFragmentView fragment)
        {
            var currentFragment = ChildFragmentManager.FindFragmentById(Resource.Id.contentFrame) as BaseWizardView;

            var transaction = ChildFragmentManager.BeginTransaction().Replace(Resource.Id.contentFrame, fragment);

            // When there is no earlier step, or HasBackStack is false, the whole child back stack
            // is cleared, so back cannot return to earlier steps.
            if (currentFragment != null && (fragment.ViewModel as BaseWizardViewModel).HasBackStack)
            {
                transaction.AddToBackStack(null);
            }
            else 
            {
                ChildFragmentManager.PopBackStack(null, PopBackStackFlags.Inclusive);
            }
            transaction.CommitAllowingStateLoss();
        }

        public override bool OnBackPressed()
        {
            // The order is: the step may consume the press, then a child entry is popped, then an
            // activity entry is popped. Only when all three fail does this return false, and
            // MainView then falls back to the default back action.
            if (ChildFragmentManager.FindFragmentById(Resource.Id.contentFrame) is BaseFragmentView currFragment && currFragment.OnBackPressed())
            {
                return true;
            }
            else
            {
                if (ChildFragmentManager.BackStackEntryCount > 0)
                {
                    ChildFragmentManager.PopBackStack();
                }
                else if (Activity.FragmentManager.BackStackEntryCount > 0)
                {
                    Activity.FragmentManager.PopBackStack();
                }
                else
                {
                    return false;
                }
            }
            return true;

        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                // The up arrow always reports that it was handled, even when OnBackPressed
                // returned false.
                OnBackPressed();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
