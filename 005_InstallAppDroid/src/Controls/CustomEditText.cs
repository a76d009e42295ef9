/*
 * Declares an EditText subclass that adds no behaviour and only forwards every constructor, giving
 * the custom text binding a distinct type to target. The IntPtr and JniHandleOwnership constructor
 * lets the Xamarin.Android runtime create the managed wrapper for an existing Java object.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace InstallApp.Droid.Controls
{
	public class CustomEditText : EditText
	{
		public CustomEditText(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{}

		public CustomEditText(Context context)
			: base(context)
		{}

		public CustomEditText(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{}

		public CustomEditText(Context context, IAttributeSet attrs, int defStyleAttr)
			: base(context, attrs, defStyleAttr)
		{}

		public CustomEditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes)
		{}
	}
}
