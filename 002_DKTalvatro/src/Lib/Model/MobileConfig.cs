/*
 * Wraps an existing Java mobile configuration object and exposes its Bluetooth, scan, delay, log
 * and reactivation settings, help link, password-change flag and mobile mode as read-only
 * properties. Each getter forwards through the shared _members table to the Java getter with the
 * same name and converts the result. Numeric settings come back as boxed Java.Lang.Long objects,
 * the flag as a plain bool, and the mode as a MobileMode enum wrapper. The n_ callbacks let Java
 * reach managed overrides of these getters through the handler names given in each Register
 * attribute.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace DK.Talvatro.Lib.Model
{
	/// <summary>
	/// DoNotGenerateAcw means the Java class named here must already exist; no wrapper class is
	/// produced for it.
	/// </summary>
	[global::Android.Runtime.Register("dk/talvatro/lib/model/MobileConfig", DoNotGenerateAcw=true)]
	public class MobileConfig : global::Java.Lang.Object
	{
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Shared lookup table for the Java class. Method IDs are resolved by their
		/// "name.signature" keys on first use and then reused.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("dk/talvatro/lib/model/MobileConfig", typeof (MobileConfig));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The threshold class and type tell the runtime which Java class and managed type this
		/// binding represents when it chooses how to dispatch calls on managed subclasses.
		/// </summary>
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
		/// Wraps a Java object that already exists; transfer says whether this wrapper takes over
		/// the reference.
		/// </summary>
		protected MobileConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe MobileConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When the Java side is activating this managed peer, the handle is already set and no
			// new Java object may be created.
			if (Handle != IntPtr.Zero)
				return;

			// Creating from GetType() gives a managed subclass an instance of its own Java type.
			var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// SetHandle with TransferLocalRef takes over the local reference from
			// StartCreateInstance, so that reference is not deleted separately.
			SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the object now bound to this wrapper.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Built on first request by the handler below and reused afterwards. The runtime asks for
		/// it by the handler name in the Register attribute on BluetoothTimeout.
		/// </summary>
		static Delegate cb_getBluetoothTimeout;
#pragma warning disable 0169
		static Delegate GetGetBluetoothTimeoutHandler ()
		{
			if (cb_getBluetoothTimeout == null)
				cb_getBluetoothTimeout = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBluetoothTimeout);
			return cb_getBluetoothTimeout;
		}

		/// <summary>
		/// Called from Java when a managed subclass may override BluetoothTimeout. It finds the
		/// peer without taking ownership and hands back a new local reference, or null when the
		/// value is null.
		/// </summary>
		static IntPtr n_GetBluetoothTimeout (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetObject<DK.Talvatro.Lib.Model.MobileConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).BluetoothTimeout);
		}
#pragma warning restore 0169

		/// <summary>
		/// The value is a boxed Java.Lang.Long, so a Java null reaches managed code as null and
		/// callers must check before reading it. The other Long-typed properties below behave the
		/// same way.
		/// </summary>
		public virtual unsafe Java.Lang.Long BluetoothTimeout {
			[Register ("getBluetoothTimeout", "()Ljava/lang/Long;", "GetGetBluetoothTimeoutHandler")]
			get {
				// GetObject takes ownership of the returned local reference and wraps it, or
				// returns null for a Java null.
				return GetObject<Java.Lang.Long> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getBluetoothTimeout.()Ljava/lang/Long;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getDelayBetweenScans;
#pragma warning disable 0169
		static Delegate GetGetDelayBetweenScansHandler ()
		{
			if (cb_getDelayBetweenScans == null)
				cb_getDelayBetweenScans = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDelayBetweenScans);
			return cb_getDelayBetweenScans;
		}

		static IntPtr n_GetDelayBetweenScans (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetObject<DK.Talvatro.Lib.Model.MobileConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DelayBetweenScans);
		}
#pragma warning restore 0169

		public virtual unsafe Java.Lang.Long DelayBetweenScans {
			[Register ("getDelayBetweenScans", "()Ljava/lang/Long;", "GetGetDelayBetweenScansHandler")]
			get {
				return GetObject<Java.Lang.Long> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getDelayBetweenScans.()Ljava/lang/Long;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getFrequencySendingLogs;
#pragma warning disable 0169
		static Delegate GetGetFrequencySendingLogsHandler ()
		{
			if (cb_getFrequencySendingLogs == null)
				cb_getFrequencySendingLogs = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFrequencySendingLogs);
			return cb_getFrequencySendingLogs;
		}

		static IntPtr n_GetFrequencySendingLogs (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetObject<DK.Talvatro.Lib.Model.MobileConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).FrequencySendingLogs);
		}
#pragma warning restore 0169

		public virtual unsafe Java.Lang.Long FrequencySendingLogs {
			[Register ("getFrequencySendingLogs", "()Ljava/lang/Long;", "GetGetFrequencySendingLogsHandler")]
			get {
				return GetObject<Java.Lang.Long> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getFrequencySendingLogs.()Ljava/lang/Long;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getHelpLink;
#pragma warning disable 0169
		static Delegate GetGetHelpLinkHandler ()
		{
			if (cb_getHelpLink == null)
				cb_getHelpLink = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetHelpLink);
			return cb_getHelpLink;
		}

		static IntPtr n_GetHelpLink (IntPtr jnienv, IntPtr native__this)
		{
			// String results are copied into a new Java string with NewString, not passed as an
			// object handle.
			return Android.Runtime.JNIEnv.NewString (GetObject<DK.Talvatro.Lib.Model.MobileConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HelpLink);
		}
#pragma warning restore 0169

		public virtual unsafe string HelpLink {
			[Register ("getHelpLink", "()Ljava/lang/String;", "GetGetHelpLinkHandler")]
			get {
				return Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getHelpLink.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// This delegate type returns bool instead of IntPtr because the Java method returns a
		/// primitive boolean.
		/// </summary>
		static Delegate cb_isChangePasswordAllowed;
#pragma warning disable 0169
		static Delegate GetIsChangePasswordAllowedHandler ()
		{
			if (cb_isChangePasswordAllowed == null)
				cb_isChangePasswordAllowed = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsChangePasswordAllowed);
			return cb_isChangePasswordAllowed;
		}

		/// <summary>
		/// The bool passes straight back to Java; no handle has to be created or released.
		/// </summary>
		static bool n_IsChangePasswordAllowed (IntPtr jnienv, IntPtr native__this)
		{
			return GetObject<DK.Talvatro.Lib.Model.MobileConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsChangePasswordAllowed;
		}
#pragma warning restore 0169

		public virtual unsafe bool IsChangePasswordAllowed {
			[Register ("isChangePasswordAllowed", "()Z", "GetIsChangePasswordAllowedHandler")]
			get {
				// The Java return type is primitive boolean (signature Z), so unlike the Long
				// settings this value can never be null.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isChangePasswordAllowed.()Z", this, null);
			}
		}

		static Delegate cb_getKeyReactivate;
#pragma warning disable 0169
		static Delegate GetGetKeyReactivateHandler ()
		{
			if (cb_getKeyReactivate == null)
				cb_getKeyReactivate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetKeyReactivate);
			return cb_getKeyReactivate;
		}

		static IntPtr n_GetKeyReactivate (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetObject<DK.Talvatro.Lib.Model.MobileConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).KeyReactivate);
		}
#pragma warning restore 0169

		public virtual unsafe Java.Lang.Long KeyReactivate {
			[Register ("getKeyReactivate", "()Ljava/lang/Long;", "GetGetKeyReactivateHandler")]
			get {
				return GetObject<Java.Lang.Long> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getKeyReactivate.()Ljava/lang/Long;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getMobileMode;
#pragma warning disable 0169
		static Delegate GetGetMobileModeHandler ()
		{
			if (cb_getMobileMode == null)
				cb_getMobileMode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMobileMode);
			return cb_getMobileMode;
		}

		static IntPtr n_GetMobileMode (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetObject<DK.Talvatro.Lib.Model.MobileConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MobileMode);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the enum wrapper for the Java constant, or null if the Java getter returns null.
		/// </summary>
		public virtual unsafe global::DK.Talvatro.Lib.Model.MobileMode MobileMode {
			[Register ("getMobileMode", "()Ldk/talvatro/lib/model/MobileMode;", "GetGetMobileModeHandler")]
			get {
				return GetObject<global::DK.Talvatro.Lib.Model.MobileMode> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getMobileMode.()Ldk/talvatro/lib/model/MobileMode;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getPostOpenDelay;
#pragma warning disable 0169
		static Delegate GetGetPostOpenDelayHandler ()
		{
			if (cb_getPostOpenDelay == null)
				cb_getPostOpenDelay = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPostOpenDelay);
			return cb_getPostOpenDelay;
		}

		static IntPtr n_GetPostOpenDelay (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetObject<DK.Talvatro.Lib.Model.MobileConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).PostOpenDelay);
		}
#pragma warning restore 0169

		public virtual unsafe Java.Lang.Long PostOpenDelay {
			[Register ("getPostOpenDelay", "()Ljava/lang/Long;", "GetGetPostOpenDelayHandler")]
			get {
				return GetObject<Java.Lang.Long> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPostOpenDelay.()Ljava/lang/Long;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getScanCycles;
#pragma warning disable 0169
		static Delegate GetGetScanCyclesHandler ()
		{
			if (cb_getScanCycles == null)
				cb_getScanCycles = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetScanCycles);
			return cb_getScanCycles;
		}

		static IntPtr n_GetScanCycles (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetObject<DK.Talvatro.Lib.Model.MobileConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ScanCycles);
		}
#pragma warning restore 0169

		public virtual unsafe Java.Lang.Long ScanCycles {
			[Register ("getScanCycles", "()Ljava/lang/Long;", "GetGetScanCyclesHandler")]
			get {
				return GetObject<Java.Lang.Long> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getScanCycles.()Ljava/lang/Long;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getScanTime;
#pragma warning disable 0169
		static Delegate GetGetScanTimeHandler ()
		{
			if (cb_getScanTime == null)
				cb_getScanTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetScanTime);
			return cb_getScanTime;
		}

		static IntPtr n_GetScanTime (IntPtr jnienv, IntPtr native__this)
		{
			// Follows the same path as the other Long callbacks: the managed value becomes a new
			// local reference, or null.
			return JNIEnv.ToLocalJniHandle (GetObject<DK.Talvatro.Lib.Model.MobileConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ScanTime);
		}
#pragma warning restore 0169

		public virtual unsafe Java.Lang.Long ScanTime {
			[Register ("getScanTime", "()Ljava/lang/Long;", "GetGetScanTimeHandler")]
			get {
				// Last of the Long getters; the result is wrapped the same way, and null passes
				// through unchanged.
				return GetObject<Java.Lang.Long> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getScanTime.()Ljava/lang/Long;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
