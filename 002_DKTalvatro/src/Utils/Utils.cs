/*
 * Exposes the static methods of the Java class dk/talvatro/utils/Utils to managed code; each
 * managed overload forwards to the Java method a, b, c or d that its JNI signature selects.
 * Arguments cross over as new Java strings, new Java arrays or existing object handles. Results
 * come back as managed strings, arrays or Date wrappers that take over the returned local
 * reference. For each byte[] argument, the Java array's contents are copied back into the caller's
 * array after the call, so any change the Java method makes shows up in managed code.
 */
using Android.Runtime;
using Java.Interop;
using Java.Util;
using System;

namespace DK.Talvatro.Utils
{
	[global::Android.Runtime.Register("dk/talvatro/utils/Utils", DoNotGenerateAcw = true)]
	public class Utils : global::Java.Lang.Object
	{
		/// <summary>
		/// Resolves the static methods by 'name.signature' strings; the overloads of a differ only
		/// in the signature part.
		/// </summary>
		private static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("dk/talvatro/utils/Utils", typeof(Utils));

		internal new static nint class_ref
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get
			{
				return _members;
			}
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override nint ThresholdClass
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType
		{
			get
			{
				return _members.ManagedPeerType;
			}
		}
		protected Utils(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
		/// <summary>
		/// Creates a Java instance through its no-argument constructor unless a handle is already
		/// attached; the methods below are static and do not need an instance.
		/// </summary>
		[global::Android.Runtime.Register(".ctor", "()V", "")]
		public unsafe Utils() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (base.Handle != IntPtr.Zero)
				return;
			JniObjectReference __rm = _members.InstanceMethods.StartCreateInstance("()V", ((object)this).GetType(), null);
			base.SetHandle(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance("()V", (global::Java.Interop.IJavaPeerable)(object)this, null);
		}
		/// <summary>
		/// Copies p0 into a new Java byte array and calls the static method a. The returned Java
		/// string is converted to a managed string, and its reference is released.
		/// </summary>
		[global::Android.Runtime.Register("a", "([B)Ljava/lang/String;", "")]
		public unsafe static string A(byte[] p0)
		{
			IntPtr native_p0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				*__args = new JniArgumentValue(native_p0);
				JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod("a.([B)Ljava/lang/String;", __args);
				return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				// Copies the Java array back into p0 before deleting its local reference, so that
				// writes made by the Java method reach the caller. This step is skipped when p0 is
				// null, and KeepAlive keeps p0 reachable until this point.
				if (p0 != null)
				{
					JNIEnv.CopyArray(native_p0, p0);
					JNIEnv.DeleteLocalRef(native_p0);
				}
				GC.KeepAlive(p0);
			}
		}
		/// <summary>
		/// Handles the array the same way as A(byte[]). p1 goes in the second argument slot, and
		/// the Java short comes back directly.
		/// </summary>
		[global::Android.Runtime.Register("a", "([BI)S", "")]
		public unsafe static short A(byte[] p0, int p1)
		{
			IntPtr native_p0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[2];
				*__args = new JniArgumentValue(native_p0);
				__args[1] = new JniArgumentValue(p1);
				return _members.StaticMethods.InvokeInt16Method("a.([BI)S", __args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(native_p0, p0);
					JNIEnv.DeleteLocalRef(native_p0);
				}
				GC.KeepAlive(p0);
			}
		}
		/// <summary>
		/// With two arrays there are two copies: p0 and p3 are each copied into Java before the
		/// call and back out again in finally, even when the call throws. The argument order is p0,
		/// p1, p2, p3 to match ([BII[B)Z.
		/// </summary>
		[global::Android.Runtime.Register("a", "([BII[B)Z", "")]
		public unsafe static bool A(byte[] p0, int p1, int p2, byte[] p3)
		{
			IntPtr native_p0 = JNIEnv.NewArray(p0);
			IntPtr native_p3 = JNIEnv.NewArray(p3);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[4];
				*__args = new JniArgumentValue(native_p0);
				__args[1] = new JniArgumentValue(p1);
				__args[2] = new JniArgumentValue(p2);
				__args[3] = new JniArgumentValue(native_p3);
				return _members.StaticMethods.InvokeBooleanMethod("a.([BII[B)Z", __args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(native_p0, p0);
					JNIEnv.DeleteLocalRef(native_p0);
				}
				if (p3 != null)
				{
					JNIEnv.CopyArray(native_p3, p3);
					JNIEnv.DeleteLocalRef(native_p3);
				}
				GC.KeepAlive(p0);
				GC.KeepAlive(p3);
			}
		}
		/// <summary>
		/// Takes only an int, so nothing needs releasing. The returned Java byte array is copied
		/// into a new managed byte[].
		/// </summary>
		[global::Android.Runtime.Register("a", "(I)[B", "")]
		public unsafe static byte[] A(int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			*__args = new JniArgumentValue(p0);
			return (byte[])JNIEnv.GetArray((_members.StaticMethods.InvokeObjectMethod("a.(I)[B", __args)).Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
		}
		/// <summary>
		/// Marshals the same way as Base64.A but on this class; the string's local reference is
		/// deleted in finally on every path.
		/// </summary>
		[global::Android.Runtime.Register("a", "(Ljava/lang/String;)[B", "")]
		public unsafe static byte[] A(string p0)
		{
			IntPtr native_p0 = JNIEnv.NewString(p0);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				*__args = new JniArgumentValue(native_p0);
				JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod("a.(Ljava/lang/String;)[B", __args);
				return (byte[])JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_p0);
			}
		}
		/// <summary>
		/// Creates a Java string for each argument and deletes both afterwards. The returned Java
		/// String[] is converted into a managed string[].
		/// </summary>
		[global::Android.Runtime.Register("a", "(Ljava/lang/String;Ljava/lang/String;)[Ljava/lang/String;", "")]
		public unsafe static string[] A(string? p0, string? p1)
		{
			IntPtr native_p0 = JNIEnv.NewString(p0);
			IntPtr native_p1 = JNIEnv.NewString(p1);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[2];
				*__args = new JniArgumentValue(native_p0);
				__args[1] = new JniArgumentValue(native_p1);
				JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod("a.(Ljava/lang/String;Ljava/lang/String;)[Ljava/lang/String;", __args);
				return (string[])JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(string));
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_p0);
				JNIEnv.DeleteLocalRef(native_p1);
			}
		}
		/// <summary>
		/// Passes the Date's handle, or a null reference when p0 is null, and returns the Java byte
		/// array as a new managed byte[].
		/// </summary>
		[global::Android.Runtime.Register("a", "(Ljava/util/Date;)[B", "")]
		public unsafe static byte[] A(global::Java.Util.Date? p0)
		{
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				*__args = new JniArgumentValue(((object)p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
				JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod("a.(Ljava/util/Date;)[B", __args);
				return (byte[])JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
			}
			finally
			{
				GC.KeepAlive((object?)p0);
			}
		}
		/// <summary>
		/// Handles the array the same way as A(byte[]). The result is wrapped as a Date and may be
		/// null.
		/// </summary>
		[global::Android.Runtime.Register("b", "([B)Ljava/util/Date;", "")]
		public unsafe static global::Java.Util.Date? B(byte[] p0)
		{
			IntPtr native_p0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				*__args = new JniArgumentValue(native_p0);
				JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod("b.([B)Ljava/util/Date;", __args);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(native_p0, p0);
					JNIEnv.DeleteLocalRef(native_p0);
				}
				GC.KeepAlive(p0);
			}
		}
		/// <summary>
		/// Handles null the same way as A(Date) even though the parameter is not marked nullable: a
		/// null p0 still becomes a null reference.
		/// </summary>
		[global::Android.Runtime.Register("b", "(Ljava/util/Date;)[B", "")]
		public unsafe static byte[] B(global::Java.Util.Date p0)
		{
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				*__args = new JniArgumentValue(((object)p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
				JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod("b.(Ljava/util/Date;)[B", __args);
				return (byte[])JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
			}
			finally
			{
				GC.KeepAlive((object?)p0);
			}
		}
		/// <summary>
		/// Calls Java c in the same shape as B(byte[]). The array is copied in and copied back
		/// afterwards, and the Date result is wrapped.
		/// </summary>
		[global::Android.Runtime.Register("c", "([B)Ljava/util/Date;", "")]
		public unsafe static global::Java.Util.Date? C(byte[] p0)
		{
			IntPtr native_p0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				*__args = new JniArgumentValue(native_p0);
				JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod("c.([B)Ljava/util/Date;", __args);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(native_p0, p0);
					JNIEnv.DeleteLocalRef(native_p0);
				}
				GC.KeepAlive(p0);
			}
		}
		/// <summary>
		/// Returns nothing. The only data that comes back through this call is whatever Java d
		/// wrote into the array, which is copied into p0 in finally.
		/// </summary>
		[global::Android.Runtime.Register("d", "([B)V", "")]
		public unsafe static void D(byte[] p0)
		{
			IntPtr native_p0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				*__args = new JniArgumentValue(native_p0);
				_members.StaticMethods.InvokeVoidMethod("d.([B)V", __args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(native_p0, p0);
					JNIEnv.DeleteLocalRef(native_p0);
				}
				GC.KeepAlive(p0);
			}
		}
	}
}
