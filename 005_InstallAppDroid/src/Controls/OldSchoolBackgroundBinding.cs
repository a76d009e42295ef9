/*
 * Binds a Drawable from the view model to a view's background. From Jelly Bean on it sets the
 * Background property; on older Android versions it calls SetBackgroundDrawable, the setter they
 * provide.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.Droid.Target;
using System;

namespace InstallApp.Droid.Controls
{
    public class OldSchoolBackgroundBinding
    : MvxAndroidTargetBinding
    {
        public OldSchoolBackgroundBinding(View target)
            : base(target)
        {
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        public override Type TargetType
        {
            get { return typeof(Drawable); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            var view = target as View;
            if (view == null)
                return;
            // A value that is not a Drawable throws here; a null value is passed on to the setter.
            var drawable = (Drawable)value;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
                view.Background = drawable;
            else
                view.SetBackgroundDrawable(drawable);
        }
    }
}
