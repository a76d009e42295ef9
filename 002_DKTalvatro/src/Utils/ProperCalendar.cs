/*
 * Wraps an instance of the Java class dk/talvatro/utils/ProperCalendar, which is created from a
 * string. It forwards four overloads of a Java method a: one returns a Date, one maps an int to an
 * int, one takes two ints and one takes a Date. Every call goes through the shared _members with a
 * 'name.signature' key, which selects the overload on the Java side. The calls are nonvirtual and
 * none has a handler, so managed subclasses cannot override them and Java does not call back into
 * managed code through them.
 */
using Android.Runtime;
using Java.Interop;
using Java.Util;
using System;

namespace DK.Talvatro.Utils
{
	[global::Android.Runtime.Register("dk/talvatro/utils/ProperCalendar", DoNotGenerateAcw = true)]
	public class ProperCalendar : global::Java.Lang.Object
	{
		private static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("dk/talvatro/utils/ProperCalendar", typeof(ProperCalendar));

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
		protected ProperCalendar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
		/// <summary>
		/// Passes p0 as a new Java string to both StartCreateInstance and FinishCreateInstance,
		/// which select and run the Java constructor that takes a String. The string's local
		/// reference is deleted in finally once construction ends or fails.
		/// </summary>
		[global::Android.Runtime.Register(".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe ProperCalendar(string p0) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips construction when a Java object is already attached to this wrapper.
			if (base.Handle != IntPtr.Zero)
				return;
			IntPtr native_p0 = JNIEnv.NewString(p0);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				*__args = new JniArgumentValue(native_p0);
				JniObjectReference __rm = _members.InstanceMethods.StartCreateInstance("(Ljava/lang/String;)V", ((object)this).GetType(), __args);
				base.SetHandle(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance("(Ljava/lang/String;)V", (global::Java.Interop.IJavaPeerable)(object)this, __args);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_p0);
			}
		}
		/// <summary>
		/// Calls this class's own Java a() directly, without virtual dispatch; GetObject takes over
		/// the local reference of the returned Date.
		/// </summary>
		[global::Android.Runtime.Register("a", "()Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? A()
		{
			return global::Java.Lang.Object.GetObject<global::Java.Util.Date>((_members.InstanceMethods.InvokeNonvirtualObjectMethod("a.()Ljava/util/Date;", (global::Java.Interop.IJavaPeerable)(object)this, null)).Handle, JniHandleOwnership.TransferLocalRef);
		}
		/// <summary>
		/// Ints are passed by value, so there are no references to free and no finally block is
		/// needed.
		/// </summary>
		[global::Android.Runtime.Register("a", "(I)I", "")]
		public unsafe int A(int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			*__args = new JniArgumentValue(p0);
			return _members.InstanceMethods.InvokeNonvirtualInt32Method("a.(I)I", (global::Java.Interop.IJavaPeerable)(object)this, __args);
		}
		/// <summary>
		/// Arguments go in declared order, p0 in slot 0 and p1 in slot 1, to match the (II)
		/// signature.
		/// </summary>
		[global::Android.Runtime.Register("a", "(II)V", "")]
		public unsafe void A(int p0, int p1)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[2];
			*__args = new JniArgumentValue(p0);
			__args[1] = new JniArgumentValue(p1);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod("a.(II)V", (global::Java.Interop.IJavaPeerable)(object)this, __args);
		}
		/// <summary>
		/// A null Date is sent as a null reference. KeepAlive holds p0 until the Java call returns
		/// so that its handle stays valid.
		/// </summary>
		[global::Android.Runtime.Register("a", "(Ljava/util/Date;)V", "")]
		public unsafe void A(global::Java.Util.Date? p0)
		{
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				*__args = new JniArgumentValue(((object)p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod("a.(Ljava/util/Date;)V", (global::Java.Interop.IJavaPeerable)(object)this, __args);
			}
			finally
			{
				GC.KeepAlive((object?)p0);
			}
		}
	}
}
