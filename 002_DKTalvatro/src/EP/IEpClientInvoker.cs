/*
 * Wraps a Java object that implements the Java interface registered for this type, so managed code
 * can use it through IEpClient; each property and method is forwarded over JNI. The constructor
 * first checks the handle against the interface class, then keeps a global reference to the
 * object's runtime class. Every managed member looks up its method ID against that class on first
 * use, caches it, and calls it with arguments marshalled into JValue buffers. Strings, byte arrays
 * and wrapper objects are converted at the boundary, and temporary local references are released
 * after each call. The static n_ methods run the other way, letting Java calls reach a managed
 * IEpClient implementation through the delegates built by the Get...Handler methods.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.EP {
	/// <summary>
	/// The Java interface already exists, so DoNotGenerateAcw keeps a Java callable wrapper from
	/// being produced for this class. The JNI name here must match the one given to _members.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("dk/talvatro/ep/IEpClient", DoNotGenerateAcw = true)]
	internal class IEpClientInvoker : global::Java.Lang.Object, global::DK.Talvatro.EP.IEpClient {
		/// <summary>
		/// Global reference to the runtime class of the wrapped Java object. It is created in the
		/// constructor, freed in Dispose, and every method-ID lookup in this class goes through it,
		/// so it must stay valid while the instance is in use. It is the concrete class rather than
		/// the interface, which is why the cached IDs are kept per instance.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Handle of the interface class held in the shared _members table; it is the same for all
		/// instances, and Validate tests incoming handles against it.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the Java.Lang.Object base the shared _members table for this binding; the
		/// attributes hide it from debugger views and editor completion.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the per-instance runtime class held in class_ref rather than the interface
		/// class; after Dispose this is IntPtr.Zero.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Reports the managed type registered in _members, which is IEpClientInvoker.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Turns a raw JNI handle into a managed IEpClient. transfer tells the runtime whether the
		/// returned wrapper takes over the caller's reference or leaves it alone.
		/// </summary>
		public static new global::DK.Talvatro.EP.IEpClient GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (handle, transfer);
		}

		/// <summary>
		/// Runs as the argument to the base constructor, so the check happens before
		/// Java.Lang.Object stores the handle. An object that does not implement the interface
		/// causes an InvalidCastException naming the object's actual Java class, and no wrapper is
		/// built.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "dk.talvatro.ep.IEpClient"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference and then zeroes it, so a second Dispose finds
		/// IntPtr.Zero and skips the delete instead of freeing the same reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// Base disposal runs last, after this class has released what it owns.
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs inside the base-call argument, so by the time this body runs Handle is set
		/// and known to implement the interface.
		/// </summary>
		public IEpClientInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that stays valid only until the current
			// native frame returns. It is promoted to a global reference for use in later calls,
			// and the local one is deleted right away so it does not occupy the local reference
			// table.
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}
		/// <summary>
		/// Delegate through which Java calls to getBatteryStatus reach managed code. It is static,
		/// so it is built once and shared by all instances.
		/// </summary>
		static Delegate cb_getBatteryStatus;
		/// <summary>
		/// Method ID for getBatteryStatus, looked up against class_ref on first use and reused
		/// afterwards; IntPtr.Zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_getBatteryStatus;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on first request. The _JniMarshal_PP_Z cast fixes the native shape:
		/// the JNI environment and object pointers in, a boolean out.
		/// </summary>
		static Delegate GetGetBatteryStatusHandler ()
		{
			if (cb_getBatteryStatus == null)
				cb_getBatteryStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetBatteryStatus);
			return cb_getBatteryStatus;
		}

		/// <summary>
		/// Entry point from Java. It finds the managed object for native__this without taking
		/// ownership of that reference, which belongs to the Java caller, and answers with the
		/// object's BatteryStatus.
		/// </summary>
		static bool n_GetBatteryStatus (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BatteryStatus;
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls getBatteryStatus on the wrapped object. The signature ()Z selects a no-argument
		/// method returning a Java boolean, which CallBooleanMethod reads.
		/// </summary>
		public bool BatteryStatus {
			get {
				if (id_getBatteryStatus == IntPtr.Zero)
					id_getBatteryStatus = JNIEnv.GetMethodID (class_ref, "getBatteryStatus", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_getBatteryStatus);
			}
		}

		static Delegate cb_getBatteryVoltage;
		IntPtr id_getBatteryVoltage;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy delegate pattern; the _PP_I marshal type returns a Java int.
		/// </summary>
		static Delegate GetGetBatteryVoltageHandler ()
		{
			if (cb_getBatteryVoltage == null)
				cb_getBatteryVoltage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBatteryVoltage);
			return cb_getBatteryVoltage;
		}

		/// <summary>
		/// Forwards a Java call to the managed BatteryVoltage getter and returns the int unchanged.
		/// </summary>
		static int n_GetBatteryVoltage (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BatteryVoltage;
		}
#pragma warning restore 0169

		public int BatteryVoltage {
			get {
				if (id_getBatteryVoltage == IntPtr.Zero)
					id_getBatteryVoltage = JNIEnv.GetMethodID (class_ref, "getBatteryVoltage", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getBatteryVoltage);
			}
		}

		/// <summary>
		/// Delegate and method ID for getConnectionCounter, following the same pattern as the
		/// members above.
		/// </summary>
		static Delegate cb_getConnectionCounter;
		IntPtr id_getConnectionCounter;
#pragma warning disable 0169
		static Delegate GetGetConnectionCounterHandler ()
		{
			if (cb_getConnectionCounter == null)
				cb_getConnectionCounter = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetConnectionCounter);
			return cb_getConnectionCounter;
		}

		/// <summary>
		/// The managed long goes back to Java as a jlong with no narrowing.
		/// </summary>
		static long n_GetConnectionCounter (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ConnectionCounter;
		}
#pragma warning restore 0169

		/// <summary>
		/// ()J is a Java long, read with CallLongMethod into a 64-bit C# long, so the full range
		/// passes through unchanged.
		/// </summary>
		public long ConnectionCounter {
			get {
				if (id_getConnectionCounter == IntPtr.Zero)
					id_getConnectionCounter = JNIEnv.GetMethodID (class_ref, "getConnectionCounter", "()J");
				return JNIEnv.CallLongMethod (Handle, id_getConnectionCounter);
			}
		}

		static Delegate cb_getDoorRelayStatus;
		IntPtr id_getDoorRelayStatus;
#pragma warning disable 0169
		/// <summary>
		/// Lazily built delegate for the door relay getter; the _PP_Z marshal type returns a
		/// boolean, like the battery status handler.
		/// </summary>
		static Delegate GetGetDoorRelayStatusHandler ()
		{
			if (cb_getDoorRelayStatus == null)
				cb_getDoorRelayStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetDoorRelayStatus);
			return cb_getDoorRelayStatus;
		}

		static bool n_GetDoorRelayStatus (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DoorRelayStatus;
		}
#pragma warning restore 0169

		/// <summary>
		/// Boolean getter over getDoorRelayStatus; its method ID is looked up once per instance.
		/// </summary>
		public bool DoorRelayStatus {
			get {
				if (id_getDoorRelayStatus == IntPtr.Zero)
					id_getDoorRelayStatus = JNIEnv.GetMethodID (class_ref, "getDoorRelayStatus", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_getDoorRelayStatus);
			}
		}

		static Delegate cb_getHardwareType;
		IntPtr id_getHardwareType;
#pragma warning disable 0169
		static Delegate GetGetHardwareTypeHandler ()
		{
			if (cb_getHardwareType == null)
				cb_getHardwareType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHardwareType);
			return cb_getHardwareType;
		}

		/// <summary>
		/// Forwards a Java call to the managed HardwareType getter.
		/// </summary>
		static int n_GetHardwareType (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HardwareType;
		}
#pragma warning restore 0169

		/// <summary>
		/// Int getter over getHardwareType; any meaning of the number is defined on the Java side.
		/// </summary>
		public int HardwareType {
			get {
				if (id_getHardwareType == IntPtr.Zero)
					id_getHardwareType = JNIEnv.GetMethodID (class_ref, "getHardwareType", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getHardwareType);
			}
		}

		static Delegate cb_getHardwareVersion;
		IntPtr id_getHardwareVersion;
#pragma warning disable 0169
		static Delegate GetGetHardwareVersionHandler ()
		{
			if (cb_getHardwareVersion == null)
				cb_getHardwareVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHardwareVersion);
			return cb_getHardwareVersion;
		}

		static int n_GetHardwareVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HardwareVersion;
		}
#pragma warning restore 0169

		/// <summary>
		/// Int getter over getHardwareVersion; the value is returned as a plain int without
		/// decoding.
		/// </summary>
		public int HardwareVersion {
			get {
				if (id_getHardwareVersion == IntPtr.Zero)
					id_getHardwareVersion = JNIEnv.GetMethodID (class_ref, "getHardwareVersion", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getHardwareVersion);
			}
		}

		/// <summary>
		/// The getter and the setter of MotorControls are separate Java methods, so each one gets
		/// its own delegate and its own method ID.
		/// </summary>
		static Delegate cb_getMotorControls;
		static Delegate cb_setMotorControls_Ldk_talvatro_ep_MotorControls_;
		IntPtr id_getMotorControls;
		IntPtr id_setMotorControls_Ldk_talvatro_ep_MotorControls_;
#pragma warning disable 0169
		static Delegate GetGetMotorControlsHandler ()
		{
			if (cb_getMotorControls == null)
				cb_getMotorControls = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMotorControls);
			return cb_getMotorControls;
		}

		/// <summary>
		/// Converts the managed result into a new local reference, which Java receives as the
		/// return value.
		/// </summary>
		static IntPtr n_GetMotorControls (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MotorControls);
		}

		static Delegate GetSetMotorControls_Ldk_talvatro_ep_MotorControls_Handler ()
		{
			if (cb_setMotorControls_Ldk_talvatro_ep_MotorControls_ == null)
				cb_setMotorControls_Ldk_talvatro_ep_MotorControls_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMotorControls_Ldk_talvatro_ep_MotorControls_);
			return cb_setMotorControls_Ldk_talvatro_ep_MotorControls_;
		}

		/// <summary>
		/// Wraps the incoming argument without taking ownership, because that reference belongs to
		/// the Java caller's frame, and then assigns it through the managed setter.
		/// </summary>
		static void n_SetMotorControls_Ldk_talvatro_ep_MotorControls_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DK.Talvatro.EP.MotorControls p0 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.MotorControls> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.MotorControls = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// CallObjectMethod yields a local reference. TransferLocalRef hands it to GetObject, which
		/// returns a managed wrapper and takes over releasing that reference.
		/// </summary>
		public unsafe global::DK.Talvatro.EP.MotorControls MotorControls {
			get {
				if (id_getMotorControls == IntPtr.Zero)
					id_getMotorControls = JNIEnv.GetMethodID (class_ref, "getMotorControls", "()Ldk/talvatro/ep/MotorControls;");
				return global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.MotorControls> (JNIEnv.CallObjectMethod (Handle, id_getMotorControls), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setMotorControls_Ldk_talvatro_ep_MotorControls_ == IntPtr.Zero)
					id_setMotorControls_Ldk_talvatro_ep_MotorControls_ = JNIEnv.GetMethodID (class_ref, "setMotorControls", "(Ldk/talvatro/ep/MotorControls;)V");
				// One-slot argument buffer on the stack; it lives only for this call.
				JValue* __args = stackalloc JValue [1];
				// A null value is sent as IntPtr.Zero, which Java receives as null. Otherwise the
				// wrapper's existing handle is passed, and since no new reference is created,
				// nothing has to be deleted afterwards.
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod (Handle, id_setMotorControls_Ldk_talvatro_ep_MotorControls_, __args);
			}
		}

		static Delegate cb_getSoftwareVersion;
		IntPtr id_getSoftwareVersion;
#pragma warning disable 0169
		static Delegate GetGetSoftwareVersionHandler ()
		{
			if (cb_getSoftwareVersion == null)
				cb_getSoftwareVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSoftwareVersion);
			return cb_getSoftwareVersion;
		}

		/// <summary>
		/// Forwards a Java call to the managed SoftwareVersion getter.
		/// </summary>
		static int n_GetSoftwareVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SoftwareVersion;
		}
#pragma warning restore 0169

		/// <summary>
		/// Int getter over getSoftwareVersion, with its method ID cached on first use.
		/// </summary>
		public int SoftwareVersion {
			get {
				if (id_getSoftwareVersion == IntPtr.Zero)
					id_getSoftwareVersion = JNIEnv.GetMethodID (class_ref, "getSoftwareVersion", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getSoftwareVersion);
			}
		}

		static Delegate cb_getTemperature;
		IntPtr id_getTemperature;
#pragma warning disable 0169
		static Delegate GetGetTemperatureHandler ()
		{
			if (cb_getTemperature == null)
				cb_getTemperature = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetTemperature);
			return cb_getTemperature;
		}

		/// <summary>
		/// Forwards a Java call to the managed Temperature getter.
		/// </summary>
		static int n_GetTemperature (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Temperature;
		}
#pragma warning restore 0169

		/// <summary>
		/// Temperature comes back as a plain Java int. No conversion is applied here, so any unit
		/// or scale is whatever the Java implementation uses.
		/// </summary>
		public int Temperature {
			get {
				if (id_getTemperature == IntPtr.Zero)
					id_getTemperature = JNIEnv.GetMethodID (class_ref, "getTemperature", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getTemperature);
			}
		}

		/// <summary>
		/// Delegates and method IDs for the Timeouts getter and setter, which are kept apart like
		/// those of MotorControls.
		/// </summary>
		static Delegate cb_getTimeouts;
		static Delegate cb_setTimeouts_Ldk_talvatro_ep_Timeouts_;
		IntPtr id_getTimeouts;
		IntPtr id_setTimeouts_Ldk_talvatro_ep_Timeouts_;
#pragma warning disable 0169
		static Delegate GetGetTimeoutsHandler ()
		{
			if (cb_getTimeouts == null)
				cb_getTimeouts = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTimeouts);
			return cb_getTimeouts;
		}

		static IntPtr n_GetTimeouts (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Timeouts);
		}

		static Delegate GetSetTimeouts_Ldk_talvatro_ep_Timeouts_Handler ()
		{
			if (cb_setTimeouts_Ldk_talvatro_ep_Timeouts_ == null)
				cb_setTimeouts_Ldk_talvatro_ep_Timeouts_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTimeouts_Ldk_talvatro_ep_Timeouts_);
			return cb_setTimeouts_Ldk_talvatro_ep_Timeouts_;
		}

		static void n_SetTimeouts_Ldk_talvatro_ep_Timeouts_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Timeouts argument is wrapped without ownership before it is passed to the
			// managed setter.
			global::DK.Talvatro.EP.Timeouts p0 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.Timeouts> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Timeouts = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same get/set marshalling as MotorControls, aimed at getTimeouts and setTimeouts with the
		/// Timeouts class in the signatures.
		/// </summary>
		public unsafe global::DK.Talvatro.EP.Timeouts Timeouts {
			get {
				if (id_getTimeouts == IntPtr.Zero)
					id_getTimeouts = JNIEnv.GetMethodID (class_ref, "getTimeouts", "()Ldk/talvatro/ep/Timeouts;");
				return global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.Timeouts> (JNIEnv.CallObjectMethod (Handle, id_getTimeouts), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setTimeouts_Ldk_talvatro_ep_Timeouts_ == IntPtr.Zero)
					id_setTimeouts_Ldk_talvatro_ep_Timeouts_ = JNIEnv.GetMethodID (class_ref, "setTimeouts", "(Ldk/talvatro/ep/Timeouts;)V");
				JValue* __args = stackalloc JValue [1];
				// Null becomes a Java null; otherwise the existing handle of the Timeouts wrapper
				// is passed as is.
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod (Handle, id_setTimeouts_Ldk_talvatro_ep_Timeouts_, __args);
			}
		}

		/// <summary>
		/// Delegates and method IDs for the TxSignalStrength getter and setter.
		/// </summary>
		static Delegate cb_getTxSignalStrength;
		static Delegate cb_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_;
		IntPtr id_getTxSignalStrength;
		IntPtr id_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_;
#pragma warning disable 0169
		static Delegate GetGetTxSignalStrengthHandler ()
		{
			if (cb_getTxSignalStrength == null)
				cb_getTxSignalStrength = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTxSignalStrength);
			return cb_getTxSignalStrength;
		}

		static IntPtr n_GetTxSignalStrength (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.TxSignalStrength);
		}

		static Delegate GetSetTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_Handler ()
		{
			if (cb_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_ == null)
				cb_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_);
			return cb_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_;
		}

		static void n_SetTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DK.Talvatro.EP.TxSignalStrength p0 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.TxSignalStrength> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.TxSignalStrength = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same get/set marshalling as MotorControls, aimed at getTxSignalStrength and
		/// setTxSignalStrength.
		/// </summary>
		public unsafe global::DK.Talvatro.EP.TxSignalStrength TxSignalStrength {
			get {
				if (id_getTxSignalStrength == IntPtr.Zero)
					id_getTxSignalStrength = JNIEnv.GetMethodID (class_ref, "getTxSignalStrength", "()Ldk/talvatro/ep/TxSignalStrength;");
				return global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.TxSignalStrength> (JNIEnv.CallObjectMethod (Handle, id_getTxSignalStrength), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_ == IntPtr.Zero)
					id_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_ = JNIEnv.GetMethodID (class_ref, "setTxSignalStrength", "(Ldk/talvatro/ep/TxSignalStrength;)V");
				JValue* __args = stackalloc JValue [1];
				// Null is sent as IntPtr.Zero; a non-null value passes the wrapper's own handle,
				// so no reference needs cleanup.
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod (Handle, id_setTxSignalStrength_Ldk_talvatro_ep_TxSignalStrength_, __args);
			}
		}

		/// <summary>
		/// Delegate and method ID for authenticate, which takes no arguments and returns nothing.
		/// </summary>
		static Delegate cb_authenticate;
		IntPtr id_authenticate;
#pragma warning disable 0169
		static Delegate GetAuthenticateHandler ()
		{
			if (cb_authenticate == null)
				cb_authenticate = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Authenticate);
			return cb_authenticate;
		}

		/// <summary>
		/// Forwards a Java authenticate call to the managed implementation.
		/// </summary>
		static void n_Authenticate (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Authenticate ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls the Java void method authenticate on the wrapped object; nothing is marshalled in
		/// either direction.
		/// </summary>
		public void Authenticate ()
		{
			if (id_authenticate == IntPtr.Zero)
				id_authenticate = JNIEnv.GetMethodID (class_ref, "authenticate", "()V");
			JNIEnv.CallVoidMethod (Handle, id_authenticate);
		}

		static Delegate cb_changeAllKeys_Ljava_lang_String_;
		IntPtr id_changeAllKeys_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The _PPL_V marshal type adds one object argument, here the Java string, and returns
		/// nothing.
		/// </summary>
		static Delegate GetChangeAllKeys_Ljava_lang_String_Handler ()
		{
			if (cb_changeAllKeys_Ljava_lang_String_ == null)
				cb_changeAllKeys_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ChangeAllKeys_Ljava_lang_String_);
			return cb_changeAllKeys_Ljava_lang_String_;
		}

		static void n_ChangeAllKeys_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetString copies the Java string into a managed string and leaves the caller's
			// reference untouched.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ChangeAllKeys (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The string is copied into a new Java string for the call. Its local reference is deleted
		/// right after the call, so repeated calls do not pile up local references.
		/// </summary>
		public unsafe void ChangeAllKeys (string p0)
		{
			if (id_changeAllKeys_Ljava_lang_String_ == IntPtr.Zero)
				id_changeAllKeys_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "changeAllKeys", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_changeAllKeys_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_changeKeys_Ljava_lang_String_;
		IntPtr id_changeKeys_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetChangeKeys_Ljava_lang_String_Handler ()
		{
			if (cb_changeKeys_Ljava_lang_String_ == null)
				cb_changeKeys_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ChangeKeys_Ljava_lang_String_);
			return cb_changeKeys_Ljava_lang_String_;
		}

		/// <summary>
		/// Same bridging as for changeAllKeys, but the call is forwarded to the managed ChangeKeys.
		/// </summary>
		static void n_ChangeKeys_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ChangeKeys (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same marshalling as ChangeAllKeys, but it targets the separate Java method changeKeys.
		/// </summary>
		public unsafe void ChangeKeys (string p0)
		{
			if (id_changeKeys_Ljava_lang_String_ == IntPtr.Zero)
				id_changeKeys_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "changeKeys", "(Ljava/lang/String;)V");
			// A fresh Java string copy of p0; it is freed at the end of the method.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_changeKeys_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_close;
		IntPtr id_close;
#pragma warning disable 0169
		static Delegate GetCloseHandler ()
		{
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		/// <summary>
		/// Forwards a Java close call to the managed Close.
		/// </summary>
		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Close ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls the Java void method close.
		/// </summary>
		public void Close ()
		{
			if (id_close == IntPtr.Zero)
				id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
			JNIEnv.CallVoidMethod (Handle, id_close);
		}

		/// <summary>
		/// Delegate and method ID for the three-argument connect; the suffix in their names spells
		/// out the Java parameter types.
		/// </summary>
		static Delegate cb_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_;
		IntPtr id_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_;
#pragma warning disable 0169
		static Delegate GetConnect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_Handler ()
		{
			if (cb_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_ == null)
				cb_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_Connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_);
			return cb_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_;
		}

		/// <summary>
		/// Each of the three arguments is copied or wrapped without taking ownership before the
		/// managed Connect runs: a string, a connector interface, and a Java Date.
		/// </summary>
		static void n_Connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::DK.Talvatro.EP.IO.IBluetoothConnector p1 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IO.IBluetoothConnector> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Date p2 = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.Connect (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Arguments go in signature order. p0 becomes a new Java string, while p1 and p2 pass
		/// their existing handles, or IntPtr.Zero when they are null.
		/// </summary>
		public unsafe void Connect (string p0, global::DK.Talvatro.EP.IO.IBluetoothConnector p1, global::Java.Util.Date p2)
		{
			if (id_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_ == IntPtr.Zero)
				id_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "connect", "(Ljava/lang/String;Ldk/talvatro/ep/io/BluetoothConnector;Ljava/util/Date;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			JNIEnv.CallVoidMethod (Handle, id_connect_Ljava_lang_String_Ldk_talvatro_ep_io_BluetoothConnector_Ljava_util_Date_, __args);
			// Only the string reference was created here, so it is the only one deleted; the
			// handles of p1 and p2 still belong to their wrappers.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_disconnect;
		IntPtr id_disconnect;
#pragma warning disable 0169
		static Delegate GetDisconnectHandler ()
		{
			if (cb_disconnect == null)
				cb_disconnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Disconnect);
			return cb_disconnect;
		}

		/// <summary>
		/// Forwards a Java disconnect call to the managed Disconnect.
		/// </summary>
		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Disconnect ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls the Java void method disconnect on the wrapped object.
		/// </summary>
		public void Disconnect ()
		{
			if (id_disconnect == IntPtr.Zero)
				id_disconnect = JNIEnv.GetMethodID (class_ref, "disconnect", "()V");
			JNIEnv.CallVoidMethod (Handle, id_disconnect);
		}

		static Delegate cb_onlineExchange_arrayBZ;
		IntPtr id_onlineExchange_arrayBZ;
#pragma warning disable 0169
		/// <summary>
		/// The _PPLZ_L marshal type carries a byte array and a boolean in and returns an object,
		/// here a byte array.
		/// </summary>
		static Delegate GetOnlineExchange_arrayBZHandler ()
		{
			if (cb_onlineExchange_arrayBZ == null)
				cb_onlineExchange_arrayBZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_L) n_OnlineExchange_arrayBZ);
			return cb_onlineExchange_arrayBZ;
		}

		/// <summary>
		/// Bridges a Java call to a managed implementation. The Java byte[] is copied into a
		/// managed array, the managed OnlineExchange runs, and its result is returned as a new Java
		/// array.
		/// </summary>
		static IntPtr n_OnlineExchange_arrayBZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			IntPtr __ret = JNIEnv.NewArray (__this.OnlineExchange (p0, p1));
			// The managed copy of p0 is written back into the caller's Java array, so any changes
			// the managed implementation made to p0 reach Java.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Round-trips a byte array through the Java method onlineExchange, whose signature ([BZ)[B
		/// means a byte array and a boolean in and a byte array out.
		/// </summary>
		public unsafe byte[] OnlineExchange (byte[] p0, bool p1)
		{
			if (id_onlineExchange_arrayBZ == IntPtr.Zero)
				id_onlineExchange_arrayBZ = JNIEnv.GetMethodID (class_ref, "onlineExchange", "([BZ)[B");
			// Copies the managed bytes into a new Java byte[] for the call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			// The returned Java array is copied into a new managed byte[], and TransferLocalRef
			// releases its local reference; the result is a separate array from p0.
			var __rsval = (byte[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_onlineExchange_arrayBZ, __args), JniHandleOwnership.TransferLocalRef, typeof (byte));
			if (p0 != null) {
				// After the call, the Java array's contents are copied back into p0, so changes
				// made on the Java side are visible to the caller. For example, if p0 is {1, 2, 3}
				// and Java sets element 0 to 9, p0 becomes {9, 2, 3}.
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __rsval;
		}

		static Delegate cb_open_Ldk_talvatro_ep_EpCommand_;
		IntPtr id_open_Ldk_talvatro_ep_EpCommand_;
#pragma warning disable 0169
		static Delegate GetOpen_Ldk_talvatro_ep_EpCommand_Handler ()
		{
			if (cb_open_Ldk_talvatro_ep_EpCommand_ == null)
				cb_open_Ldk_talvatro_ep_EpCommand_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Open_Ldk_talvatro_ep_EpCommand_);
			return cb_open_Ldk_talvatro_ep_EpCommand_;
		}

		/// <summary>
		/// Wraps the Java command object without ownership and passes it to the managed Open.
		/// </summary>
		static void n_Open_Ldk_talvatro_ep_EpCommand_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DK.Talvatro.EP.EpCommand p0 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpCommand> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Open (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the command wrapper's handle, or null, to the Java void method open; nothing
		/// comes back.
		/// </summary>
		public unsafe void Open (global::DK.Talvatro.EP.EpCommand p0)
		{
			if (id_open_Ldk_talvatro_ep_EpCommand_ == IntPtr.Zero)
				id_open_Ldk_talvatro_ep_EpCommand_ = JNIEnv.GetMethodID (class_ref, "open", "(Ldk/talvatro/ep/EpCommand;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_open_Ldk_talvatro_ep_EpCommand_, __args);
		}

		static Delegate cb_sendCommand_Ldk_talvatro_ep_EpCommand_;
		IntPtr id_sendCommand_Ldk_talvatro_ep_EpCommand_;
#pragma warning disable 0169
		static Delegate GetSendCommand_Ldk_talvatro_ep_EpCommand_Handler ()
		{
			if (cb_sendCommand_Ldk_talvatro_ep_EpCommand_ == null)
				cb_sendCommand_Ldk_talvatro_ep_EpCommand_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SendCommand_Ldk_talvatro_ep_EpCommand_);
			return cb_sendCommand_Ldk_talvatro_ep_EpCommand_;
		}

		/// <summary>
		/// The managed string result is copied into a new Java string, and its local reference
		/// becomes the return value.
		/// </summary>
		static IntPtr n_SendCommand_Ldk_talvatro_ep_EpCommand_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DK.Talvatro.EP.EpCommand p0 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpCommand> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SendCommand (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Sends a command object and gets back the Java String result as a managed string.
		/// </summary>
		public unsafe string SendCommand (global::DK.Talvatro.EP.EpCommand p0)
		{
			if (id_sendCommand_Ldk_talvatro_ep_EpCommand_ == IntPtr.Zero)
				id_sendCommand_Ldk_talvatro_ep_EpCommand_ = JNIEnv.GetMethodID (class_ref, "sendCommand", "(Ldk/talvatro/ep/EpCommand;)Ljava/lang/String;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// TransferLocalRef lets GetString release the returned local reference once the text
			// has been copied.
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_sendCommand_Ldk_talvatro_ep_EpCommand_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_setLedStatus_ZZZ;
		IntPtr id_setLedStatus_ZZZ;
#pragma warning disable 0169
		static Delegate GetSetLedStatus_ZZZHandler ()
		{
			if (cb_setLedStatus_ZZZ == null)
				cb_setLedStatus_ZZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZZZ_V) n_SetLedStatus_ZZZ);
			return cb_setLedStatus_ZZZ;
		}

		/// <summary>
		/// Forwards three Java booleans in their original order to the managed SetLedStatus.
		/// </summary>
		static void n_SetLedStatus_ZZZ (IntPtr jnienv, IntPtr native__this, bool p0, bool p1, bool p2)
		{
			global::DK.Talvatro.EP.IEpClient __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.IEpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetLedStatus (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// The three booleans are put into JValue slots 0 to 2 in parameter order, matching the
		/// (ZZZ)V signature. Changing that order would change which flag the Java method receives
		/// in each position.
		/// </summary>
		public unsafe void SetLedStatus (bool p0, bool p1, bool p2)
		{
			if (id_setLedStatus_ZZZ == IntPtr.Zero)
				id_setLedStatus_ZZZ = JNIEnv.GetMethodID (class_ref, "setLedStatus", "(ZZZ)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod (Handle, id_setLedStatus_ZZZ, __args);
		}

		/// <summary>
		/// Binds the JNI name "dk/talvatro/ep/IEpClient" to this type. It must name the same Java
		/// interface as the RegisterAttribute on the class, since java_class_ref and Validate
		/// depend on it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("dk/talvatro/ep/IEpClient", typeof (IEpClientInvoker));
	}

}
