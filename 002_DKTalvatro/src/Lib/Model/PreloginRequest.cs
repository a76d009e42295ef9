/*
 * Wraps an existing Java prelogin request object and lets managed code construct it either empty
 * or from two strings and a Java.Lang.Long. Both constructors follow the same order: skip if a
 * handle already exists, create the Java instance, attach the handle, then run the Java
 * constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace DK.Talvatro.Lib.Model
{
	[global::Android.Runtime.Register("dk/talvatro/lib/model/PreloginRequest", DoNotGenerateAcw=true)]
	public class PreloginRequest : global::Java.Lang.Object
	{
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("dk/talvatro/lib/model/PreloginRequest", typeof (PreloginRequest));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected PreloginRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe PreloginRequest () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Creating from GetType() gives a managed subclass an instance of its own Java type.
			var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/Long;Ljava/lang/String;)V", "")]
		public unsafe PreloginRequest (string p0, global::Java.Lang.Long p1, string p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Both strings become new Java local references; these are released in the finally
			// block below.
			var native_p0 = JNIEnv.NewString (p0);
			var native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				// The Long argument is passed as its existing handle without a new reference, and
				// null becomes a Java null.
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				// The same three arguments are passed to both StartCreateInstance and
				// FinishCreateInstance, so they must stay valid until both calls return.
				var __id = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/Long;Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/Long;Ljava/lang/String;)V", this, __args);
			} finally {
				// Frees the two string references even if object creation or the constructor
				// throws.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p2);
				// Keeps the p1 wrapper reachable until the Java constructor has returned, so its
				// handle cannot be released while Java is still using it.
				GC.KeepAlive (p1);
			}
		}
	}
}
