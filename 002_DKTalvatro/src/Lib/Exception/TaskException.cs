/*
 * Wraps the Java exception TaskException; with just the handle constructor, C# receives instances
 * rather than creating them.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.Lib.Exception
{
	[global::Android.Runtime.Register("dk/talvatro/lib/exception/TaskException", DoNotGenerateAcw=true)]
	public class TaskException : global::Java.Lang.Exception
	{
		protected TaskException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
