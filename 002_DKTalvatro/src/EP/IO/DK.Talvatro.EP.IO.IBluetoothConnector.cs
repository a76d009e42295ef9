/*
 * Wraps a Java object that implements dk/talvatro/ep/io/BluetoothConnector so managed code can
 * call it, and supplies the native callbacks Java uses when the implementation is managed. The
 * constructor checks the handle against the interface class, then keeps a global reference to the
 * object's own class. Each outgoing call looks up its method ID on that class once, caches it in a
 * per-instance field and invokes it through JNIEnv. The static cb_ delegates and n_ methods run
 * the other way, resolving the managed peer and forwarding to it. Dispose releases the class
 * reference.
 */
using System;
using Android.Runtime;
using _P_ = global::Android.Runtime;
using _J_ =  global::Java.Interop;
using _L_ = global::System;
using _G_ = global::System.IO;
using _A_ = global::Android.Runtime.InputStreamAdapter;
using _B_ = global::Android.Runtime.OutputStreamAdapter;
using _N_ =  global::Android.Runtime;
using _O_ = global::Java.Lang;
using _K_ =  DK.Talvatro.EP.IO;
using _M_ =  Android.Runtime;
using _FN_ = global::DK.Talvatro.EP;
using _FW_ = global::DK.Talvatro.EP.IO;
using _FQ_ = global::DK.Talvatro.Lib;
using _FT_ = global::DK.Talvatro.Lib.Model;

namespace DK.Talvatro.EP.IO;

[_P_.Register ("dk/talvatro/ep/io/BluetoothConnector", DoNotGenerateAcw=true)]
internal partial class IBluetoothConnectorInvoker : global::Java.Lang.Object, global::DK.Talvatro.EP.IO.IBluetoothConnector {

	/// <summary>
	/// Shared peer metadata for the Java type; java_class_ref, JniPeerMembers and ThresholdType all
	/// read from it.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calls to methods or accesses to fields marked with RequiresUnreferencedCodeAttribute require unreferenced code", Justification = "Trimming not enabled on assembly")]
	static readonly _J_.JniPeerMembers _members =  new _P_.XAPeerMembers ("dk/talvatro/ep/io/BluetoothConnector", typeof (IBluetoothConnectorInvoker));

	/// <summary>
	/// Handle of the BluetoothConnector interface class itself, used here only by Validate; unlike
	/// class_ref it is static and is not released in Dispose.
	/// </summary>
	static IntPtr java_class_ref {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calls to methods or accesses to fields marked with RequiresUnreferencedCodeAttribute require unreferenced code", Justification = "Trimming not enabled on assembly")]
	public override _J_.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calls to methods or accesses to fields marked with RequiresUnreferencedCodeAttribute require unreferenced code", Justification = "Trimming not enabled on assembly")]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Global reference to the concrete class of the wrapped object, set in the constructor and
	/// cleared in Dispose. Method IDs are looked up against it, so it must be non-zero before any
	/// outgoing call.
	/// </summary>
	IntPtr class_ref;

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calls to methods or accesses to fields marked with RequiresUnreferencedCodeAttribute require unreferenced code", Justification = "Trimming not enabled on assembly")]
	protected override IntPtr ThresholdClass {
		get { return class_ref; }
	}

	/// <summary>
	/// Returns the managed peer for a handle as IBluetoothConnector; transfer tells whether the
	/// caller's JNI reference is taken over.
	/// </summary>
	public static new IBluetoothConnector? GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		return global::Java.Lang.Object.GetObject<DK.Talvatro.EP.IO.IBluetoothConnector> (handle, transfer);
	}

	/// <summary>
	/// Runs before the base constructor sees the handle, so an object that does not implement
	/// BluetoothConnector fails with InvalidCastException before any wrapper is built.
	/// </summary>
	static IntPtr Validate (IntPtr handle)
	{
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type 'dk.talvatro.ep.io.BluetoothConnector'.", JNIEnv.GetClassNameFromInstance (handle)));
		return handle;
	}

	protected override void Dispose (bool disposing)
	{
		// Checking and then zeroing the field makes a second Dispose a no-op for the class
		// reference instead of deleting the same global reference twice.
		if (this.class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (this.class_ref);
		this.class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calls to methods or accesses to fields marked with RequiresUnreferencedCodeAttribute require unreferenced code", Justification = "Trimming not enabled on assembly")]
	public IBluetoothConnectorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		// GetObjectClass returns a local reference, valid only in the current JNI frame; it is
		// promoted to a global one for later calls and the local one is deleted at once.
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		this.class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}

	/// <summary>
	/// Created on the first request for the handler and reused afterwards; the static field keeps
	/// the delegate reachable while native code holds it.
	/// </summary>
	static Delegate? cb_getInputStream;
#pragma warning disable 0169
	static Delegate GetGetInputStreamHandler ()
	{
		if (cb_getInputStream == null)
			cb_getInputStream = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInputStream);
		return cb_getInputStream;
	}

	/// <summary>
	/// Entry point for Java calling getInputStream on a managed implementation. DoNotTransfer
	/// leaves the incoming reference owned by Java; the managed Stream is wrapped by
	/// InputStreamAdapter and returned as a local handle.
	/// </summary>
	static IntPtr n_GetInputStream (IntPtr jnienv, IntPtr native__this)
	{
		global::DK.Talvatro.EP.IO.IBluetoothConnector __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IO.IBluetoothConnector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (__this.InputStream);
	}
#pragma warning restore 0169

	/// <summary>
	/// Method ID cache, resolved on first access; zero means not looked up yet.
	/// </summary>
	IntPtr id_getInputStream;
	public unsafe global::System.IO.Stream InputStream {
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calls to methods or accesses to fields marked with RequiresUnreferencedCodeAttribute require unreferenced code", Justification = "Trimming not enabled on assembly")]
		get {
			if (id_getInputStream == IntPtr.Zero)
				id_getInputStream = JNIEnv.GetMethodID (class_ref, "getInputStream", "()Ljava/io/InputStream;");
			// The call returns a local reference, and TransferLocalRef hands it to the
			// InputStreamInvoker, so that wrapper owns it rather than this getter.
			return global::Android.Runtime.InputStreamInvoker.FromJniHandle (JNIEnv.CallObjectMethod (Handle,  id_getInputStream), JniHandleOwnership.TransferLocalRef)!;
		}
	}

	static Delegate? cb_getOutputStream;
#pragma warning disable 0169
	static Delegate GetGetOutputStreamHandler ()
	{
		if (cb_getOutputStream == null)
			cb_getOutputStream = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOutputStream);
		return cb_getOutputStream;
	}

	static IntPtr n_GetOutputStream (IntPtr jnienv, IntPtr native__this)
	{
		global::DK.Talvatro.EP.IO.IBluetoothConnector __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IO.IBluetoothConnector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Same pattern as n_GetInputStream, but the managed Stream is wrapped as a Java
		// OutputStream.
		return global::Android.Runtime.OutputStreamAdapter.ToLocalJniHandle (__this.OutputStream);
	}
#pragma warning restore 0169

	IntPtr id_getOutputStream;
	public unsafe global::System.IO.Stream OutputStream {
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calls to methods or accesses to fields marked with RequiresUnreferencedCodeAttribute require unreferenced code", Justification = "Trimming not enabled on assembly")]
		get {
			if (id_getOutputStream == IntPtr.Zero)
				id_getOutputStream = JNIEnv.GetMethodID (class_ref, "getOutputStream", "()Ljava/io/OutputStream;");
			// As with InputStream, the local reference from the call is owned by the returned
			// OutputStreamInvoker.
			return global::Android.Runtime.OutputStreamInvoker.FromJniHandle (JNIEnv.CallObjectMethod (Handle,  id_getOutputStream), JniHandleOwnership.TransferLocalRef)!;
		}
	}

	static Delegate? cb_close;
#pragma warning disable 0169
	static Delegate GetCloseHandler ()
	{
		if (cb_close == null)
			cb_close = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Close);
		return cb_close;
	}

	/// <summary>
	/// A Java close call on a managed implementation lands here and forwards to its Close.
	/// </summary>
	static void n_Close (IntPtr jnienv, IntPtr native__this)
	{
		global::DK.Talvatro.EP.IO.IBluetoothConnector __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IO.IBluetoothConnector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.Close ();
	}
#pragma warning restore 0169

	IntPtr id_close;
	public unsafe void Close ()
	{
		if (id_close == IntPtr.Zero)
			id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
		JNIEnv.CallVoidMethod (Handle,  id_close);
	}

	static Delegate? cb_open;
#pragma warning disable 0169
	static Delegate GetOpenHandler ()
	{
		if (cb_open == null)
			cb_open = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Open);
		return cb_open;
	}

	/// <summary>
	/// Callback for Java calling open on a managed implementation; it resolves the peer the same
	/// way as n_Close.
	/// </summary>
	static void n_Open (IntPtr jnienv, IntPtr native__this)
	{
		global::DK.Talvatro.EP.IO.IBluetoothConnector __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IO.IBluetoothConnector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.Open ();
	}
#pragma warning restore 0169

	IntPtr id_open;
	/// <summary>
	/// Forwards to the Java open method; nothing in this wrapper tracks whether the connector is
	/// open, so the order of Open, Close and the stream getters is left to the Java side.
	/// </summary>
	public unsafe void Open ()
	{
		if (id_open == IntPtr.Zero)
			id_open = JNIEnv.GetMethodID (class_ref, "open", "()V");
		JNIEnv.CallVoidMethod (Handle,  id_open);
	}

}
