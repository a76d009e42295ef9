/*
 * Binds the Java class dk/talvatro/lib/model/BluetoothEvent as an opaque managed object. No Java
 * members are bound, and the overrides exist so the interop layer resolves this class rather than
 * java.lang.Object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.Lib.Model
{
	[global::Android.Runtime.Register("dk/talvatro/lib/model/BluetoothEvent", DoNotGenerateAcw=true)]
	public class BluetoothEvent : global::Java.Lang.Object
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("dk/talvatro/lib/model/BluetoothEvent", typeof (BluetoothEvent));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Without this override, member lookups would use the base Java.Lang.Object table and
			// target java/lang/Object.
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
		/// Protected, so apart from subclasses, instances arise only when the runtime wraps a Java
		/// reference.
		/// </summary>
		protected BluetoothEvent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
