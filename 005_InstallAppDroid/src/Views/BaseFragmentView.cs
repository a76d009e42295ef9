/*
 * Common base for the app's MvvmCross fragments. It inflates a bound layout from LayoutId and sets
 * the action bar's up arrow and title from full-screen view models. It attaches a touch listener
 * to every non-text view, so a tap outside a text field hides the soft keyboard. Start and stop
 * are forwarded to the view model as shown and hidden. The options menu is inflated from MenuId,
 * with hooks for subclasses, and back presses are offered to the view model first.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using GalsaNix.Services;
using InstallApp.CoreNew.ViewModels;
using InstallApp.Droid.Helpers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.FullFragging.Fragments;
using MvvmCross.Platform;

namespace InstallApp.Droid.Views
{
    public abstract class BaseFragmentView : MvxFragment, View.IOnTouchListener
    {
        /// <summary>
        /// Each subclass supplies the layout resource that OnCreateView inflates with bindings.
        /// </summary>
        protected abstract int LayoutId { get; }
        /// <summary>
        /// When true, the up arrow is hidden and the Home item only reports that it was handled,
        /// without going back.
        /// </summary>
        public virtual bool IsFirstFragment => false;

        /// <summary>
        /// MainView uses this tag when it replaces fragments. It defaults to the runtime class
        /// name, so wizard hosts override it to share the tag nameof(WizardView).
        /// </summary>
        public virtual string TransactionTag => GetType().Name;

        /// <summary>
        /// Null means no menu is inflated, although SetHasOptionsMenu(true) is still called for
        /// every fragment.
        /// </summary>
        protected virtual int? MenuId => null;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The layout is inflated with a null parent, so container is not used when the view is
            // built.
            return this.BindingInflate(LayoutId, null);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            SetHasOptionsMenu(true);

            // Only full-screen view models change the action bar. A null or empty Title falls back
            // to the app name from the resolved IAppInfoService.
            if (ViewModel is BaseFullScreenViewModel vm)
            {
                Activity.ActionBar.SetDisplayHomeAsUpEnabled(!IsFirstFragment);
                Activity.ActionBar.Title = !string.IsNullOrEmpty(vm.Title) ? vm.Title : Mvx.Resolve<IAppInfoService>().AppName;
            }

            OnViewCreated();
            // This runs after the subclass hook, so it covers the whole tree under the fragment's
            // root view.
            SetTouchRecursive(View);
        }

        /// <summary>
        /// Hides the keyboard on each touch-down on a registered view. It returns false, so the
        /// view still gets its normal touch handling. Any failure, for example when no view has
        /// focus, is only written to the console.
        /// </summary>
        public bool OnTouch(View v, MotionEvent evt)
        {
            if (evt.Action.Equals(MotionEventActions.Down))
            {
                try
                {
                    var imm = (Android.Views.InputMethods.InputMethodManager)v.Context.GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.StackTrace);
                }
            }
            return false;
        }

        private void SetTouchRecursive(View view)
        {
            try
            {
                // Text fields and their children keep their own touch handling, so tapping into a
                // field does not hide the keyboard.
                if (view is Android.Widget.EditText)
                {
                    return;
                }

                view.SetOnTouchListener(this);

                if (view is ViewGroup)
                {
                    ViewGroup viewGroup = view as ViewGroup;
                    for (int i = 0; i < viewGroup.ChildCount; i++)
                    {
                        SetTouchRecursive(viewGroup.GetChildAt(i));
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.StackTrace);
            }
        }

        protected virtual void OnViewCreated()
        {
        }

        /// <summary>
        /// Called from OnStart. The view model's async method is started but not awaited.
        /// </summary>
        protected virtual void OnShown()
        {
            (ViewModel as BaseViewModel)?.OnShownAsync();
        }

        protected virtual void OnHidden()
        {
            (ViewModel as BaseViewModel)?.OnHidden();
            // Activity can be null here, and so can the focused view, which is why both use
            // null-conditionals.
            Utils.HideKeyboard(Activity?.CurrentFocus);
        }

        public override void OnStart()
        {
            base.OnStart();
            OnShown();
        }

        public override void OnStop()
        {
            OnHidden();
            base.OnStop();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The up arrow acts as back unless this is the first fragment. Both cases return true,
            // so the item goes no further.
            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                if (!IsFirstFragment)
                {
                    Activity.OnBackPressed();
                }

                return true;
            }

            // The subclass hook runs first, and the base class handles the item only if the hook
            // returns false.
            return OnMenuItemClicked(item.ItemId) || base.OnOptionsItemSelected(item);
        }

        protected virtual bool OnMenuItemClicked(int id) => false;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            if (!MenuId.HasValue)
            {
                return;
            }

            inflater.Inflate(MenuId.Value, menu);
            OnMenuCreated(menu);
        }

        protected virtual void OnMenuCreated(IMenu menu)
        {
        }

        public override void OnDestroyOptionsMenu()
        {
            // Subclasses get the chance to unhook menu event handlers before the base class
            // removes the menu.
            OnMenuDestroyed();
            base.OnDestroyOptionsMenu();
        }

        protected virtual void OnMenuDestroyed()
        {
        }

        /// <summary>
        /// Returns true when the view model consumed the back press. It returns false when the view
        /// model declined or is not a BaseViewModel, and the host then uses default back
        /// navigation.
        /// </summary>
        public virtual bool OnBackPressed() => (ViewModel as BaseViewModel)?.OnBackPressed() ?? false;

    }
}
