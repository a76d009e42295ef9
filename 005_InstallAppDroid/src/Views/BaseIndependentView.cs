/*
 * Base for the app's MvvmCross activities. On create it sets a VM policy, starts App Center
 * analytics and crash reporting, and registers the activity with the current-activity plugin and
 * with PhoneMisc's context provider. Then it sets the layout from LayoutId. Start and stop are
 * forwarded to the view model, and the screen stays on while the activity is resumed. Permission
 * results go to the permissions plugin, and activity results with the DFU request code go to the
 * external DFU service instance.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidPhoneSpecifics;
using PhoneMisc = AndroidPhoneSpecifics.PhoneMisc;
using InstallApp.CoreNew.ViewModels;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Droid.FullFragging.Views;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using static InstallApp.Droid.Services.ExternalDFUService;

namespace InstallApp.Droid.Views
{
    public abstract class BaseIndependentView : MvxActivity
    {
        protected abstract int LayoutId { get; }

        protected override void OnCreate(Bundle bundle)
        {
            // A builder with no detections set gives a policy that replaces any VM policy set
            // before.
            StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());
            try
            {
                // Any exception from the framework's create step is discarded, and the remaining
                // setup still runs.
                base.OnCreate(bundle);
            }
            catch (Exception) { }
            AppCenter.Start("YOUR_APPCENTER_APP_SECRET",
                 typeof(Analytics), typeof(Crashes));
            CrossCurrentActivity.Current.Init(this, bundle);
            // This is a shared static slot. OnDestroy clears it only while it still points to this
            // activity, so a newer activity's registration is kept.
            PhoneMisc.ContextProvider.CurrentActivity = this;
            SetContentView(LayoutId);
            OnViewCreated();
        }


        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // The permissions plugin sees the result before the base activity does.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected virtual void OnViewCreated()
        {
        }

        protected virtual void OnShown()
        {
            (ViewModel as BaseViewModel)?.OnShownAsync();
        }

        protected virtual void OnHidden()
        {
            (ViewModel as BaseViewModel)?.OnHidden();
        }

        protected override void OnStart()
        {
            base.OnStart();
            OnShown();
        }

        protected override void OnStop()
        {
            OnHidden();
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            if (PhoneMisc.ContextProvider.CurrentActivity == this)
            {
                PhoneMisc.ContextProvider.CurrentActivity = null;
            }

            base.OnDestroy();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The flag is added on resume and cleared on pause, so the screen stays on only while
            // the activity is in the foreground.
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
        }

        protected override void OnPause()
        {
            base.OnPause();
            Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Only the DFU request code is forwarded, and only when the service's static Instance
            // exists. Other request codes are not passed to the base class.
            if (requestCode == REQUEST_CODE_VERSION)
            {
                if (Instance != null)
                {
                    Instance.OnActivityResult(requestCode, resultCode, data);
                }
            }
        }
    }
}
