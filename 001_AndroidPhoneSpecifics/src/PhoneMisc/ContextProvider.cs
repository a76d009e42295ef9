/*
 * Holds the current Android activity in a static slot that the app sets, and turns each change
 * into an instance ContextChanged event. Setting CurrentActivity raises a private static event
 * carrying the old and new activity. Each ContextProvider subscribes to that event in its
 * constructor and re-raises it with itself as sender, so every instance built so far is notified.
 */
using System;
using Android.App;
using Android.Widget;

namespace AndroidPhoneSpecifics.PhoneMisc
{
    public class ContextProvider : IContextProvider
    {
        public ContextProvider()
        {
            CurrentActivityHasChanged += ContextProvider_CurrentActivityHasChanged;
        }

        private static Activity currentActivity;

        public static Activity CurrentActivity
        {
            get => currentActivity;

            set
            {
                var oldValue = currentActivity;
                currentActivity = value;
                // The sender is null because the event is static; the instance handler below
                // supplies a real sender.
                CurrentActivityHasChanged?.Invoke(null, new ContextChangedEventArgs(oldValue, currentActivity));
            }
        }

        public event EventHandler<ContextChangedEventArgs> ContextChanged;

        private void ContextProvider_CurrentActivityHasChanged(object sender, ContextChangedEventArgs e)
        {
            ContextChanged?.Invoke(this, e);
        }

        private static event EventHandler<ContextChangedEventArgs> CurrentActivityHasChanged;

        /// <summary>
        /// An Activity is a Context, so this stays null until an activity has been assigned.
        /// </summary>
        public Android.Content.Context Context => CurrentActivity;

        public void ShowPopupWindow(PopupWindow window)
        {
            // With no activity there is no window to anchor the popup to, so the call returns
            // without showing anything.
            if (CurrentActivity == null)
            {
                return;
            }

            // Shows the popup centred on the root of the activity's decor view, with zero x and y
            // offsets.
            window.ShowAtLocation(CurrentActivity.Window.DecorView.RootView, Android.Views.GravityFlags.Center, 0,0);
        }
    }


    public class ContextChangedEventArgs
        : EventArgs
    {
        public Android.Content.Context OldContext { get; private set; }
        public Android.Content.Context NewContext { get; private set; }


        public ContextChangedEventArgs(Android.Content.Context oldContext, Android.Content.Context newContext)
        {
            OldContext = oldContext;
            NewContext = newContext;
        }
    }
}
