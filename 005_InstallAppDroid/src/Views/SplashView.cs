/*
 * Launcher splash activity, locked to portrait, that shows the SplashScreen layout; NoHistory
 * keeps it off the back stack. It registers itself in PhoneMisc's shared context provider on
 * create. On destroy it clears the slot only while the slot still holds this activity, so a later
 * activity that already registered keeps its entry.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidPhoneSpecifics;
using PhoneMisc = AndroidPhoneSpecifics.PhoneMisc;
using MvvmCross.Droid.Views;


namespace InstallApp.Droid.Views
{
	[Activity(Icon = "@drawable/icon", Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true,ScreenOrientation =ScreenOrientation.Portrait)]
	public class SplashView : MvxSplashScreenActivity
    {
        public SplashView()
			: base(Resource.Layout.SplashScreen)
		{
		}

        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            PhoneMisc.ContextProvider.CurrentActivity = this;
        }

        protected override void OnDestroy()
        {
            if (PhoneMisc.ContextProvider.CurrentActivity == this) {
                PhoneMisc.ContextProvider.CurrentActivity = null;
            }
            base.OnDestroy();
        }
    }
}
