/*
 * Makes links in the text respond to taps by setting LinkMovementMethod in every constructor,
 * including the one the Xamarin.Android runtime uses to wrap an existing Java view, so each way of
 * creating the view behaves the same.
 */
using Android.Content;
using Android.Runtime;
using Android.Text.Method;
using Android.Util;
using Android.Widget;

namespace InstallApp.Droid.Controls
{
    class LinkTextView : TextView
    {
        public LinkTextView(Context context) : base(context)
        {
            this.MovementMethod = LinkMovementMethod.Instance;
        }

        public LinkTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.MovementMethod = LinkMovementMethod.Instance;
        }

        public LinkTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            this.MovementMethod = LinkMovementMethod.Instance;
        }

        public LinkTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            this.MovementMethod = LinkMovementMethod.Instance;
        }

        protected LinkTextView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            this.MovementMethod = LinkMovementMethod.Instance;
        }
    }
}
