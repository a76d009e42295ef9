/*
 * Peer of the Java exception class TalvatroException with only the handle constructor, so
 * instances come from wrapped Java objects.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.Lib.Exception
{
	[global::Android.Runtime.Register("dk/talvatro/lib/exception/TalvatroException", DoNotGenerateAcw=true)]
	public class TalvatroException : global::Java.Lang.Exception
	{
		protected TalvatroException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
