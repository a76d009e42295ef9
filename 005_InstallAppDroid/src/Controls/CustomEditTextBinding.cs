/*
 * Binds a string property two-way to a CustomEditText. Typing pushes the current text to the
 * source through the TextChanged handler; a value from the source replaces the text and moves the
 * cursor to the end.
 */
using MvvmCross.Binding;
using System;
using Android.Widget;
using MvvmCross.Binding.Droid.Target;
using Android.Text;

namespace InstallApp.Droid.Controls
{
    public class CustomEditTextBinding : MvxAndroidTargetBinding
	{
		public CustomEditTextBinding(CustomEditText target) : base(target)
		{
			// Subscribed for the binding's lifetime and removed in Dispose.
			target.TextChanged += Target_TextChanged;
		}

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        public override Type TargetType
        {
            get { return typeof(string); }
        }

        void Target_TextChanged (object sender, TextChangedEventArgs e)
        {
            // Reads the whole current text on each change rather than the changed part.
            var text = sender as CustomEditText;
            if (text == null)
                return;
            var value = text.Text;
            FireValueChanged (value);
        }

		protected override void Dispose (bool isDisposing)
		{
			// Unsubscribes only on an explicit dispose and only while the target is still a
			// CustomEditText.
			if (isDisposing && Target is CustomEditText)
			{
				(Target as CustomEditText).TextChanged -= Target_TextChanged;
			}

			base.Dispose (isDisposing);
		}

		protected override void SetValueImpl (object target, object value)
		{
			var text = target as CustomEditText;
			if (text == null)
				return;
			// The value is cast to string, so a source value of any other type throws here.
			text.Text = (string)value;
            // Puts the cursor after the last character, so a value set from the source does not
            // leave the cursor at the start.
            text.SetSelection(text.Text.Length);
		}
	}
}
