/*
 * Exposes a Java factory class to .NET through JNI. A single static peer-members table resolves
 * the Java class and its method IDs. The parameterless constructor creates the Java object and
 * binds this wrapper to it. CreateClient calls the static Java createClient method with a Key and
 * wraps the returned Java object as an IEpClient.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.EP {

	/// <java-name>
	/// dk/talvatro/ep/EpClientFactory
	/// </java-name>
	[global::Android.Runtime.RegisterAttribute ("dk/talvatro/ep/EpClientFactory", DoNotGenerateAcw=true)]
	public class EpClientFactory : global::Java.Lang.Object {
		internal static IntPtr class_ref {
			get {
				// The class handle comes from the shared peer-members table, so it is resolved
				// once per type rather than on each access.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Created once and shared by every instance; all members below look up their Java class
		/// and method IDs through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("dk/talvatro/ep/EpClientFactory", typeof (EpClientFactory));

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Lets the runtime wrap an already existing Java object; transfer says whether this
		/// wrapper takes over the handle's reference.
		/// </summary>
		protected EpClientFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClientFactory']/constructor[@name='EpClientFactory' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe EpClientFactory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle set before this point means the Java object already exists, so creating a
			// second one is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				const string __id = "()V";
				// The Java object is created first, then SetHandle with TransferLocalRef makes
				// this wrapper own the reference, and FinishCreateInstance must run last to
				// complete construction for the actual runtime type.
				var __rm = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClientFactory']/method[@name='createClient' and count(parameter)=1 and parameter[1][@type='dk.talvatro.ep.Key']]"
		[Register ("createClient", "(Ldk/talvatro/ep/Key;)Ldk/talvatro/ep/IEpClient;", "")]
		public static unsafe global::DK.Talvatro.EP.IEpClient CreateClient (global::DK.Talvatro.EP.Key p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null Key is sent to Java as a null reference (IntPtr.Zero).
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("createClient.(Ldk/talvatro/ep/Key;)Ldk/talvatro/ep/IEpClient;", __args);
				// GetObject takes ownership of the returned local reference and returns a managed
				// wrapper typed as IEpClient.
				return global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the Key wrapper reachable until the Java call has returned, so its handle
				// stays valid for the whole call.
				global::System.GC.KeepAlive (p0);
			}
		}

	}
}
