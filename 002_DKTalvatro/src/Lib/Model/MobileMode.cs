/*
 * Mirrors a Java enum with two constants, CONTINUOUS and SINGLE, as a sealed managed wrapper.
 * Constants are fetched from Java static fields each time they are read, ValueOf looks a constant
 * up by its name, and Values returns all constants as a managed array.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace DK.Talvatro.Lib.Model
{
	[global::Android.Runtime.Register("dk/talvatro/lib/model/MobileMode", DoNotGenerateAcw=true)]
	public sealed class MobileMode : global::Java.Lang.Enum
	{

		/// <summary>
		/// Each read fetches the Java static field again and wraps the local reference it returns.
		/// </summary>
		[Register ("CONTINUOUS")]
		public static global::DK.Talvatro.Lib.Model.MobileMode Continuous {
			get {
				return GetObject<global::DK.Talvatro.Lib.Model.MobileMode> (_members.StaticFields.GetObjectValue ("CONTINUOUS.Ldk/talvatro/lib/model/MobileMode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("SINGLE")]
		public static global::DK.Talvatro.Lib.Model.MobileMode Single {
			get {
				return GetObject<global::DK.Talvatro.Lib.Model.MobileMode> (_members.StaticFields.GetObjectValue ("SINGLE.Ldk/talvatro/lib/model/MobileMode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <summary>
		/// Declared with new because it hides the base enum type's class_ref with this enum's own
		/// class handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		static readonly JniPeerMembers _members =  new XAPeerMembers ("dk/talvatro/lib/model/MobileMode", typeof (MobileMode));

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

		/// <summary>
		/// Internal, so only this assembly and the runtime can wrap Java enum instances; managed
		/// code cannot create new constants.
		/// </summary>
		internal MobileMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register ("valueOf", "(Ljava/lang/String;)Ldk/talvatro/lib/model/MobileMode;", "")]
		public static unsafe global::DK.Talvatro.Lib.Model.MobileMode ValueOf (string p0)
		{
			// The name is turned into a Java string and passed as the only argument, held in a
			// stack buffer that lasts only for this call.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Ldk/talvatro/lib/model/MobileMode;", __args);
				return GetObject<global::DK.Talvatro.Lib.Model.MobileMode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the Java string in finally, so it is freed even when the Java valueOf
				// throws for a name that matches no constant.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[Register ("values", "()[Ldk/talvatro/lib/model/MobileMode;", "")]
		public static unsafe global::DK.Talvatro.Lib.Model.MobileMode[] Values ()
		{
			// GetArray turns the returned Java array into a managed array of wrappers, in the Java
			// enum's declaration order.
			return (global::DK.Talvatro.Lib.Model.MobileMode[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Ldk/talvatro/lib/model/MobileMode;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::DK.Talvatro.Lib.Model.MobileMode));
		}
	}
}
