/*
 * Stands in for a Java EpClient object whose concrete class has no managed counterpart, forwarding
 * each abstract member to Java by name and JNI signature. Every call goes through the
 * InvokeAbstract family, which dispatches virtually, so the Java subclass's own implementation
 * runs. Arguments are converted on the way in: an int is passed by value, an object by its handle,
 * and a byte array is copied into a new Java array. Results are converted on the way out into a
 * managed byte array or string, and the returned local reference is handed over for release.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.EP {

	/// <summary>
	/// The registered Java name lets the runtime map an EpClient object returned from Java onto
	/// this invoker type.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("dk/talvatro/ep/EpClient", DoNotGenerateAcw=true)]
	internal class EpClientInvoker : global::DK.Talvatro.EP.EpClient {

		/// <summary>
		/// Only wraps an existing Java handle; no Java object is created here.
		/// </summary>
		public EpClientInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Keyed to the Java EpClient class but tied to this invoker type, so method lookups
		/// resolve against EpClient itself.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("dk/talvatro/ep/EpClient", typeof (EpClientInvoker));

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='authenticate' and count(parameter)=0]"
		[Register ("authenticate", "()V", "GetAuthenticateHandler")]
		public override unsafe void Authenticate ()
		{
			// Because the call is virtual, the overriding Java method of the object's real class
			// is the one that runs.
			_members.InstanceMethods.InvokeAbstractVoidMethod ("authenticate.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='disconnect' and count(parameter)=0]"
		[Register ("disconnect", "()V", "GetDisconnectHandler")]
		public override unsafe void Disconnect ()
		{
			_members.InstanceMethods.InvokeAbstractVoidMethod ("disconnect.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='isCommandSupported' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("isCommandSupported", "(I)Z", "GetIsCommandSupported_IHandler")]
		public override unsafe bool IsCommandSupported (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The int is passed straight through as a JNI value with no conversion.
			__args [0] = new JniArgumentValue (p0);
			return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isCommandSupported.(I)Z", this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='readData' and count(parameter)=0]"
		[Register ("readData", "()[B", "GetReadDataHandler")]
		[return: global::Android.Runtime.GeneratedArray (typeof (byte))]
		protected override unsafe byte[] ReadData ()
		{
			const string __id = "readData.()[B";
			try {
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetArray copies the Java byte[] into a managed byte array and, through
				// TransferLocalRef, releases the returned local reference.
				return (byte[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='sendCommand' and count(parameter)=1 and parameter[1][@type='dk.talvatro.ep.EpCommand']]"
		[Register ("sendCommand", "(Ldk/talvatro/ep/EpCommand;)Ljava/lang/String;", "GetSendCommand_Ldk_talvatro_ep_EpCommand_Handler")]
		public override unsafe string SendCommand (global::DK.Talvatro.EP.EpCommand p0)
		{
			const string __id = "sendCommand.(Ldk/talvatro/ep/EpCommand;)Ljava/lang/String;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null command is sent as a null Java reference.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// The returned Java string is converted to a managed string, and its local
				// reference is released.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='dk.talvatro.ep']/class[@name='EpClient']/method[@name='writeData' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("writeData", "([B)V", "GetWriteData_arrayBHandler")]
		protected override unsafe void WriteData ([global::Android.Runtime.GeneratedArray (typeof (byte))] byte[] p0)
		{
			const string __id = "writeData.([B)V";
			// Copies the caller's bytes into a new Java array that is passed in place of the
			// managed one.
			var native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// After the call, any changes the Java method made to the array are copied back
				// into p0, then the temporary local reference is deleted; with a null p0 there is
				// nothing to copy back or free.
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps p0 reachable until the copy-back has finished.
				global::System.GC.KeepAlive (p0);
			}
		}

	}
}
