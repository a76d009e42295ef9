/*
 * Main activity, locked to portrait, that hosts fragments in its content frame. ReplaceFragment
 * swaps the current fragment and either stacks the old one or clears the back stack. Back presses
 * are offered to the visible fragment first. Wizard step fragments are forwarded to the wizard
 * host found by the shared WizardView tag.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using InstallApp.Droid.Views.Wizard;

namespace InstallApp.Droid.Views
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan,ConfigurationChanges=ConfigChanges.Locale | ConfigChanges.LayoutDirection)]
    public sealed class MainView : BaseIndependentView
    {
        protected override int LayoutId => Resource.Layout.MainView;

        public void ReplaceFragment(BaseFragmentView fragment, bool addToBackStack)
        {
            var transaction = FragmentManager.BeginTransaction().Replace(Resource.Id.contentFrame, fragment, fragment.TransactionTag);

            if (addToBackStack)
            {
                transaction.AddToBackStack(null);
            }
            else
            {
                // Popping inclusively with a null name removes every back stack entry, so back
                // from the new fragment leaves this activity.
                FragmentManager.PopBackStack(null, PopBackStackFlags.Inclusive);
            }

            // Allowing state loss lets the commit go ahead even after the activity has saved its
            // state.
            transaction.CommitAllowingStateLoss();
        }

        public void Close()
        {
            Finish();
        }

        public override void OnBackPressed()
        {
            // The default back action runs only when there is no fragment, when the fragment is
            // not a BaseFragmentView, or when its OnBackPressed returns false.
            if (!((FragmentManager.FindFragmentById(Resource.Id.contentFrame) as BaseFragmentView)?.OnBackPressed() ?? false))
            {
                base.OnBackPressed();
            }
        }

        public void OnBackPressedForce()
        {
            base.OnBackPressed();
        }

        public void ReplaceWizardFragment(BaseFragmentView view)
        {
            // Every wizard host overrides TransactionTag to nameof(WizardView), so this finds
            // whichever host is present. If none is present, the step is ignored.
            if (FragmentManager.FindFragmentByTag(nameof(WizardView)) is WizardView firstFragment)
            {
                firstFragment.ReplaceWizardFragment(view);
            }
        }
    }
}
