/*
 * Wraps the Java class dk/talvatro/utils/Base64 so managed code can call its static method a,
 * which takes a string and returns a byte array. The constructors only attach a wrapper to an
 * existing object or create a new Java instance; the class keeps no managed state of its own.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace DK.Talvatro.Utils
{
	[global::Android.Runtime.Register("dk/talvatro/utils/Base64", DoNotGenerateAcw = true)]
	public class Base64 : global::Java.Lang.Object
	{
		/// <summary>
		/// Holds the JNI class and the method lookup for this type; the static A resolves
		/// 'a.(Ljava/lang/String;)[B' through it.
		/// </summary>
		private static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("dk/talvatro/utils/Base64", typeof(Base64));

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
		protected Base64(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
		/// <summary>
		/// Creates a Java instance through its no-argument constructor unless a handle is already
		/// attached.
		/// </summary>
		[global::Android.Runtime.Register(".ctor", "()V", "")]
		public unsafe Base64() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (base.Handle != IntPtr.Zero)
				return;
			JniObjectReference __rm = _members.InstanceMethods.StartCreateInstance("()V", ((object)this).GetType(), null);
			base.SetHandle(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance("()V", (global::Java.Interop.IJavaPeerable)(object)this, null);
		}
		/// <summary>
		/// Copies p0 into a new Java string and calls the static Java method a. The returned Java
		/// byte array is copied into a new managed byte[], and TransferLocalRef lets GetArray
		/// release that returned reference. The string's local reference is deleted in finally, so
		/// it is freed even when the call throws.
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
	}
}
