/*
 * Exposes a Java class to managed code so that each property or method reads or calls the Java
 * member of the same JNI descriptor and converts the result to a .NET type. One static _members
 * table, keyed by the Java class name, holds the class reference and method lookups that every
 * instance and accessor shares. Calls run in two directions. The public virtual members call from
 * .NET into Java, and for each one a static n_ callback plus a lazily cached delegate lets Java
 * call back into a managed subclass override. The Register attributes link each managed member to
 * its Java name, its JNI signature and the name of the handler getter that supplies the callback.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DK.Talvatro.Lib.Model
{
    /// <summary>
    /// DoNotGenerateAcw=true binds this type to the existing Java class
    /// dk/talvatro/lib/model/DoorUnit instead of producing a new Java wrapper class for it.
    /// </summary>
    [global::Android.Runtime.Register("dk/talvatro/lib/model/DoorUnit", DoNotGenerateAcw=true)]
    public class DoorUnit : global::Java.Lang.Object
    {
        /// <summary>
        /// Returns the same JNI class handle as ThresholdClass, read from the shared peer-members
        /// table rather than looked up again.
        /// </summary>
        internal new static nint class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the base Java.Lang.Object this type's own member table, so method lookups resolve
        /// against DoorUnit rather than java.lang.Object; the attributes only hide it from
        /// debuggers and IntelliSense.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Reports this binding level's Java class handle to the base class; it must come from
        /// _members so that each binding level reports its own class and not a subclass's.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override nint ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Managed counterpart of ThresholdClass, taken from the same table so the two always
        /// describe the same type.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java reference; transfer decides whether this wrapper takes ownership
        /// of that reference (TransferLocalRef and similar) or leaves it with the caller
        /// (DoNotTransfer).
        /// </summary>
        protected DoorUnit (nint javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Built once per type and shared by all instances; every accessor below looks up its Java
        /// method by an id of the form "name.signature".
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("dk/talvatro/lib/model/DoorUnit", typeof (DoorUnit));

        /// <summary>
        /// Binds to the Java no-argument constructor; the base call passes IntPtr.Zero, so no Java
        /// object exists yet when the body starts.
        /// </summary>
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe DoorUnit () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If the base class has already attached a Java handle, the body returns, so a second
            // Java object is not created for the same wrapper.
            if (Handle != IntPtr.Zero)
                return;
            // Passing GetType() rather than typeof(DoorUnit) lets a managed subclass get a Java
            // object of its own registered type; the call returns a local reference.
            var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
            // The handle must be set before FinishCreateInstance runs, because that call invokes
            // the constructor on this; TransferLocalRef makes the wrapper own the new reference.
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            // Runs the Java ()V constructor on the object just allocated, which completes
            // construction.
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }

        /// <summary>
        /// Cached callback delegate, null until the handler getter is first called and reused after
        /// that.
        /// </summary>
        static global::System.Delegate? cb_getBluetoothAddress;
        #pragma warning disable 0169
        static global::System.Delegate GetGetBluetoothAddressHandler ()
        {
            // The delegate shape _JniMarshal_PP_L means two pointer arguments (JNI env and this)
            // and an object reference result, which matches n_GetBluetoothAddress.
            if (cb_getBluetoothAddress is null)
                cb_getBluetoothAddress = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBluetoothAddress);
            return cb_getBluetoothAddress;
        }

        /// <summary>
        /// Entry point when Java calls getBluetoothAddress on an object whose managed peer
        /// overrides the property.
        /// </summary>
        static nint n_GetBluetoothAddress (nint jnienv, nint native__this)
        {
            // DoNotTransfer is used because Java still owns native__this; the ! asserts that a
            // managed peer exists for it.
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Turns the managed string into a new Java string reference that becomes the
            // callback's return value.
            return JNIEnv.NewString (__this.BluetoothAddress);
        }
        #pragma warning restore 0169

        /// <summary>
        /// Reads the value from the Java object on every access; nothing is cached on the managed
        /// side.
        /// </summary>
        public virtual unsafe string? BluetoothAddress {
            [Register ("getBluetoothAddress", "()Ljava/lang/String;", "GetGetBluetoothAddressHandler")]
            get {
                const string __id = "getBluetoothAddress.()Ljava/lang/String;";
                // Virtual dispatch means a Java subclass override of getBluetoothAddress runs, not
                // only the base implementation.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // TransferLocalRef lets GetString release the local reference after it copies the
                // characters; a null Java result gives null.
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Same lazy-delegate pattern as BluetoothAddress, here for getBtMode.
        /// </summary>
        static global::System.Delegate? cb_getBtMode;
        #pragma warning disable 0169
        static global::System.Delegate GetGetBtModeHandler ()
        {
            if (cb_getBtMode is null)
                cb_getBtMode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBtMode);
            return cb_getBtMode;
        }

        static nint n_GetBtMode (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // For an object result the callback hands Java a new local reference to the peer's
            // handle instead of building a string.
            return JNIEnv.ToLocalJniHandle (__this.BtMode);
        }
        #pragma warning restore 0169

        /// <summary>
        /// Returns a bound BluetoothUnitMode wrapper rather than a .NET enum, so its values are
        /// Java objects.
        /// </summary>
        public virtual unsafe global::DK.Talvatro.Lib.Model.BluetoothUnitMode? BtMode {
            [Register ("getBtMode", "()Ldk/talvatro/lib/model/BluetoothUnitMode;", "GetGetBtModeHandler")]
            get {
                const string __id = "getBtMode.()Ldk/talvatro/lib/model/BluetoothUnitMode;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // GetObject reuses an existing managed peer for the handle when one exists,
                // otherwise it creates a wrapper; either way it takes over the local reference.
                return global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.BluetoothUnitMode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static global::System.Delegate? cb_getDeCommands;
        #pragma warning disable 0169
        static global::System.Delegate GetGetDeCommandsHandler ()
        {
            if (cb_getDeCommands is null)
                cb_getDeCommands = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDeCommands);
            return cb_getDeCommands;
        }

        /// <summary>
        /// Called when Java asks an overriding managed subclass for its command list.
        /// </summary>
        static nint n_GetDeCommands (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Converts the managed list into a java.util.List handle that Java can read.
            return global::Android.Runtime.JavaList<global::DK.Talvatro.EP.EpCommand>.ToLocalJniHandle (__this.DeCommands);
        }
        #pragma warning restore 0169

        /// <summary>
        /// Typed as IList&lt;EpCommand&gt;, but the backing object is a Java list.
        /// </summary>
        public virtual unsafe global::System.Collections.Generic.IList<global::DK.Talvatro.EP.EpCommand>? DeCommands {
            [Register ("getDeCommands", "()Ljava/util/List;", "GetGetDeCommandsHandler")]
            get {
                const string __id = "getDeCommands.()Ljava/util/List;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // FromJniHandle wraps the Java list as a JavaList, so reads and writes on the
                // result go through JNI to that same Java list instead of a managed copy.
                return global::Android.Runtime.JavaList<global::DK.Talvatro.EP.EpCommand>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static global::System.Delegate? cb_getDoorOpenRepetitionDelay;
        #pragma warning disable 0169
        static global::System.Delegate GetGetDoorOpenRepetitionDelayHandler ()
        {
            if (cb_getDoorOpenRepetitionDelay is null)
                cb_getDoorOpenRepetitionDelay = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetDoorOpenRepetitionDelay);
            return cb_getDoorOpenRepetitionDelay;
        }

        static int n_GetDoorOpenRepetitionDelay (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The int passes straight back to Java with no handle conversion.
            return __this.DoorOpenRepetitionDelay;
        }
        #pragma warning restore 0169

        /// <summary>
        /// A primitive int, so it can never be null, unlike the Integer-typed properties below.
        /// </summary>
        public virtual unsafe int DoorOpenRepetitionDelay {
            [Register ("getDoorOpenRepetitionDelay", "()I", "GetGetDoorOpenRepetitionDelayHandler")]
            get {
                const string __id = "getDoorOpenRepetitionDelay.()I";
                // InvokeVirtualInt32Method returns the jint directly, so no local reference is
                // created or released.
                return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
            }
        }

        static global::System.Delegate? cb_getDoorOpenRepetitions;
        #pragma warning disable 0169
        static global::System.Delegate GetGetDoorOpenRepetitionsHandler ()
        {
            if (cb_getDoorOpenRepetitions is null)
                cb_getDoorOpenRepetitions = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetDoorOpenRepetitions);
            return cb_getDoorOpenRepetitions;
        }

        static int n_GetDoorOpenRepetitions (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.DoorOpenRepetitions;
        }
        #pragma warning restore 0169

        /// <summary>
        /// Primitive int like DoorOpenRepetitionDelay; the same two-way pattern applies.
        /// </summary>
        public virtual unsafe int DoorOpenRepetitions {
            [Register ("getDoorOpenRepetitions", "()I", "GetGetDoorOpenRepetitionsHandler")]
            get {
                const string __id = "getDoorOpenRepetitions.()I";
                return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
            }
        }

        static global::System.Delegate? cb_getHardwareVersion;
        #pragma warning disable 0169
        static global::System.Delegate GetGetHardwareVersionHandler ()
        {
            if (cb_getHardwareVersion is null)
                cb_getHardwareVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHardwareVersion);
            return cb_getHardwareVersion;
        }

        static nint n_GetHardwareVersion (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Like BluetoothAddress, the managed string becomes a new Java string for the Java
            // caller.
            return JNIEnv.NewString (__this.HardwareVersion);
        }
        #pragma warning restore 0169

        /// <summary>
        /// Read through getHardwareVersion on each access; null when Java returns null.
        /// </summary>
        public virtual unsafe string? HardwareVersion {
            [Register ("getHardwareVersion", "()Ljava/lang/String;", "GetGetHardwareVersionHandler")]
            get {
                const string __id = "getHardwareVersion.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static global::System.Delegate? cb_getKey;
        #pragma warning disable 0169
        static global::System.Delegate GetGetKeyHandler ()
        {
            if (cb_getKey is null)
                cb_getKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetKey);
            return cb_getKey;
        }

        static nint n_GetKey (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Hands Java a local reference to the Key peer's handle.
            return JNIEnv.ToLocalJniHandle (__this.Key);
        }
        #pragma warning restore 0169

        /// <summary>
        /// Returns a bound EP.Key wrapper, resolved through GetObject in the same way as BtMode.
        /// </summary>
        public virtual unsafe global::DK.Talvatro.EP.Key? Key {
            [Register ("getKey", "()Ldk/talvatro/ep/Key;", "GetGetKeyHandler")]
            get {
                const string __id = "getKey.()Ldk/talvatro/ep/Key;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.Key> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static global::System.Delegate? cb_getLastDoorFailTime;
        #pragma warning disable 0169
        static global::System.Delegate GetGetLastDoorFailTimeHandler ()
        {
            if (cb_getLastDoorFailTime is null)
                cb_getLastDoorFailTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLastDoorFailTime);
            return cb_getLastDoorFailTime;
        }

        static nint n_GetLastDoorFailTime (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The boxed Long result goes back to Java as an object reference, so null is allowed.
            return JNIEnv.ToLocalJniHandle (__this.LastDoorFailTime);
        }
        #pragma warning restore 0169

        /// <summary>
        /// Typed as java.lang.Long, not a .NET long, so it can be null; callers read the number
        /// through the wrapper.
        /// </summary>
        public virtual unsafe global::Java.Lang.Long? LastDoorFailTime {
            [Register ("getLastDoorFailTime", "()Ljava/lang/Long;", "GetGetLastDoorFailTimeHandler")]
            get {
                const string __id = "getLastDoorFailTime.()Ljava/lang/Long;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static global::System.Delegate? cb_getLeConnectionRetryTimeout;
        #pragma warning disable 0169
        static global::System.Delegate GetGetLeConnectionRetryTimeoutHandler ()
        {
            if (cb_getLeConnectionRetryTimeout is null)
                cb_getLeConnectionRetryTimeout = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLeConnectionRetryTimeout);
            return cb_getLeConnectionRetryTimeout;
        }

        static nint n_GetLeConnectionRetryTimeout (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Boxed Integer results travel as object references, which is why these use the PP_L
            // delegate shape and not PP_I.
            return JNIEnv.ToLocalJniHandle (__this.LeConnectionRetryTimeout);
        }
        #pragma warning restore 0169

        /// <summary>
        /// java.lang.Integer wrapper, nullable unlike the int-typed properties;
        /// LeConnectionRetryTimes and LeWriteBufferSize follow the same pattern.
        /// </summary>
        public virtual unsafe global::Java.Lang.Integer? LeConnectionRetryTimeout {
            [Register ("getLeConnectionRetryTimeout", "()Ljava/lang/Integer;", "GetGetLeConnectionRetryTimeoutHandler")]
            get {
                const string __id = "getLeConnectionRetryTimeout.()Ljava/lang/Integer;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static global::System.Delegate? cb_getLeConnectionRetryTimes;
        #pragma warning disable 0169
        static global::System.Delegate GetGetLeConnectionRetryTimesHandler ()
        {
            if (cb_getLeConnectionRetryTimes is null)
                cb_getLeConnectionRetryTimes = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLeConnectionRetryTimes);
            return cb_getLeConnectionRetryTimes;
        }

        static nint n_GetLeConnectionRetryTimes (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.LeConnectionRetryTimes);
        }
        #pragma warning restore 0169

        /// <summary>
        /// Same nullable Integer pattern as LeConnectionRetryTimeout.
        /// </summary>
        public virtual unsafe global::Java.Lang.Integer? LeConnectionRetryTimes {
            [Register ("getLeConnectionRetryTimes", "()Ljava/lang/Integer;", "GetGetLeConnectionRetryTimesHandler")]
            get {
                const string __id = "getLeConnectionRetryTimes.()Ljava/lang/Integer;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static global::System.Delegate? cb_getLeScanInterval;
        #pragma warning disable 0169
        static global::System.Delegate GetGetLeScanIntervalHandler ()
        {
            if (cb_getLeScanInterval is null)
                cb_getLeScanInterval = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLeScanInterval);
            return cb_getLeScanInterval;
        }

        static int n_GetLeScanInterval (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.LeScanInterval;
        }
        #pragma warning restore 0169

        /// <summary>
        /// Primitive int read by InvokeVirtualInt32Method, in contrast with the boxed Integer
        /// properties on either side.
        /// </summary>
        public virtual unsafe int LeScanInterval {
            [Register ("getLeScanInterval", "()I", "GetGetLeScanIntervalHandler")]
            get {
                const string __id = "getLeScanInterval.()I";
                return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
            }
        }

        static global::System.Delegate? cb_getLeWriteBufferSize;
        #pragma warning disable 0169
        static global::System.Delegate GetGetLeWriteBufferSizeHandler ()
        {
            if (cb_getLeWriteBufferSize is null)
                cb_getLeWriteBufferSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLeWriteBufferSize);
            return cb_getLeWriteBufferSize;
        }

        static nint n_GetLeWriteBufferSize (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.LeWriteBufferSize);
        }
        #pragma warning restore 0169

        /// <summary>
        /// Nullable Integer wrapper; a null Java result gives a null managed value.
        /// </summary>
        public virtual unsafe global::Java.Lang.Integer? LeWriteBufferSize {
            [Register ("getLeWriteBufferSize", "()Ljava/lang/Integer;", "GetGetLeWriteBufferSizeHandler")]
            get {
                const string __id = "getLeWriteBufferSize.()Ljava/lang/Integer;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static global::System.Delegate? cb_getNumberOfDoorFail;
        #pragma warning disable 0169
        static global::System.Delegate GetGetNumberOfDoorFailHandler ()
        {
            if (cb_getNumberOfDoorFail is null)
                cb_getNumberOfDoorFail = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetNumberOfDoorFail);
            return cb_getNumberOfDoorFail;
        }

        static int n_GetNumberOfDoorFail (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.NumberOfDoorFail;
        }
        #pragma warning restore 0169

        /// <summary>
        /// Primitive int read through getNumberOfDoorFail with no caching.
        /// </summary>
        public virtual unsafe int NumberOfDoorFail {
            [Register ("getNumberOfDoorFail", "()I", "GetGetNumberOfDoorFailHandler")]
            get {
                const string __id = "getNumberOfDoorFail.()I";
                return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
            }
        }

        static global::System.Delegate? cb_getPincode;
        #pragma warning disable 0169
        static global::System.Delegate GetGetPincodeHandler ()
        {
            if (cb_getPincode is null)
                cb_getPincode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPincode);
            return cb_getPincode;
        }

        static nint n_GetPincode (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.NewString (__this.Pincode);
        }
        #pragma warning restore 0169

        /// <summary>
        /// String property read through getPincode in the same way as the other string getters.
        /// </summary>
        public virtual unsafe string? Pincode {
            [Register ("getPincode", "()Ljava/lang/String;", "GetGetPincodeHandler")]
            get {
                const string __id = "getPincode.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static global::System.Delegate? cb_getSoftwareVersion;
        #pragma warning disable 0169
        static global::System.Delegate GetGetSoftwareVersionHandler ()
        {
            if (cb_getSoftwareVersion is null)
                cb_getSoftwareVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSoftwareVersion);
            return cb_getSoftwareVersion;
        }

        static nint n_GetSoftwareVersion (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.NewString (__this.SoftwareVersion);
        }
        #pragma warning restore 0169

        /// <summary>
        /// String property read through getSoftwareVersion; a null Java result gives null.
        /// </summary>
        public virtual unsafe string? SoftwareVersion {
            [Register ("getSoftwareVersion", "()Ljava/lang/String;", "GetGetSoftwareVersionHandler")]
            get {
                const string __id = "getSoftwareVersion.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static global::System.Delegate? cb_checkCommandValidity_Ldk_talvatro_ep_EpCommand_J;
        #pragma warning disable 0169
        static global::System.Delegate GetCheckCommandValidity_Ldk_talvatro_ep_EpCommand_JHandler ()
        {
            if (cb_checkCommandValidity_Ldk_talvatro_ep_EpCommand_J is null)
                cb_checkCommandValidity_Ldk_talvatro_ep_EpCommand_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJ_Z) n_CheckCommandValidity_Ldk_talvatro_ep_EpCommand_J);
            return cb_checkCommandValidity_Ldk_talvatro_ep_EpCommand_J;
        }

        /// <summary>
        /// Java-to-managed entry for an overriding checkCommandValidity; the long p1 arrives as a
        /// plain value.
        /// </summary>
        static bool n_CheckCommandValidity_Ldk_talvatro_ep_EpCommand_J (nint jnienv, nint native__this, nint native_p0, long p1)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // DoNotTransfer because the Java caller keeps ownership of argument references; p0 may
            // be null.
            var p0 = global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpCommand> (native_p0, JniHandleOwnership.DoNotTransfer);
            bool __result = __this.CheckCommandValidity (p0, p1);
            return __result;
        }
        #pragma warning restore 0169

        /// <summary>
        /// Descriptor (Ldk/talvatro/ep/EpCommand;J)Z: an EpCommand object, then a Java long,
        /// returning a boolean.
        /// </summary>
        [Register ("checkCommandValidity", "(Ldk/talvatro/ep/EpCommand;J)Z", "GetCheckCommandValidity_Ldk_talvatro_ep_EpCommand_JHandler")]
        public virtual unsafe bool CheckCommandValidity (global::DK.Talvatro.EP.EpCommand? p0, long p1)
        {
            const string __id = "checkCommandValidity.(Ldk/talvatro/ep/EpCommand;J)Z";
            try {
                // Both JNI arguments go in a two-slot stack buffer; for example,
                // CheckCommandValidity(null, 5) sends [null handle, 5L].
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // A null p0 becomes IntPtr.Zero, which Java receives as null.
                __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue (p1);
                // InvokeVirtualBooleanMethod returns the Java boolean directly.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
                return __rm;
            } finally {
                // Keeps p0's wrapper reachable until the Java call ends, even when it throws, so
                // its handle stays valid during the call.
                global::System.GC.KeepAlive (p0);
            }
        }

        static global::System.Delegate? cb_getAuthenticationKey;
        #pragma warning disable 0169
        static global::System.Delegate GetGetAuthenticationKeyHandler ()
        {
            if (cb_getAuthenticationKey is null)
                cb_getAuthenticationKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAuthenticationKey);
            return cb_getAuthenticationKey;
        }

        static nint n_GetAuthenticationKey (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // NewArray copies the managed byte[] into a new Java byte[] for the Java caller.
            return JNIEnv.NewArray (__this.GetAuthenticationKey ());
        }
        #pragma warning restore 0169

        [Register ("getAuthenticationKey", "()[B", "GetGetAuthenticationKeyHandler")]
        public virtual unsafe byte[]? GetAuthenticationKey ()
        {
            const string __id = "getAuthenticationKey.()[B";
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
            // GetArray copies the Java byte[] into a managed array and returns it as Array, hence
            // the cast; edits to the result do not reach the Java array.
            return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
        }

        static global::System.Delegate? cb_getCommand_IJ;
        #pragma warning disable 0169
        static global::System.Delegate GetGetCommand_IJHandler ()
        {
            if (cb_getCommand_IJ is null)
                cb_getCommand_IJ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIJ_L) n_GetCommand_IJ);
            return cb_getCommand_IJ;
        }

        static nint n_GetCommand_IJ (nint jnienv, nint native__this, int p0, long p1)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The EpCommand that the managed override returns goes back to Java as a local
            // reference.
            return JNIEnv.ToLocalJniHandle (__this.GetCommand (p0, p1));
        }
        #pragma warning restore 0169

        [Register ("getCommand", "(IJ)Ldk/talvatro/ep/EpCommand;", "GetGetCommand_IJHandler")]
        public virtual unsafe global::DK.Talvatro.EP.EpCommand? GetCommand (int p0, long p1)
        {
            const string __id = "getCommand.(IJ)Ldk/talvatro/ep/EpCommand;";
            // Both arguments are primitives, so unlike CheckCommandValidity there is no wrapper to
            // keep alive and no try/finally.
            var __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (p0);
            __args [1] = new JniArgumentValue (p1);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
            // The result is wrapped as a managed EpCommand, or is null if Java returns null.
            return global::Java.Lang.Object.GetObject<global::DK.Talvatro.EP.EpCommand> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        static global::System.Delegate? cb_getKeyDeriveKey;
        #pragma warning disable 0169
        static global::System.Delegate GetGetKeyDeriveKeyHandler ()
        {
            if (cb_getKeyDeriveKey is null)
                cb_getKeyDeriveKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetKeyDeriveKey);
            return cb_getKeyDeriveKey;
        }

        static nint n_GetKeyDeriveKey (nint jnienv, nint native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Copies the managed override's bytes into a new Java array, as GetAuthenticationKey
            // does.
            return JNIEnv.NewArray (__this.GetKeyDeriveKey ());
        }
        #pragma warning restore 0169

        [Register ("getKeyDeriveKey", "()[B", "GetGetKeyDeriveKeyHandler")]
        public virtual unsafe byte[]? GetKeyDeriveKey ()
        {
            const string __id = "getKeyDeriveKey.()[B";
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
            // Like GetAuthenticationKey, a managed copy of the Java array is returned.
            return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
        }

        static global::System.Delegate? cb_incrementNumberOfDoorFails_Ljava_lang_Long_;
        #pragma warning disable 0169
        static global::System.Delegate GetIncrementNumberOfDoorFails_Ljava_lang_Long_Handler ()
        {
            if (cb_incrementNumberOfDoorFails_Ljava_lang_Long_ is null)
                cb_incrementNumberOfDoorFails_Ljava_lang_Long_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_IncrementNumberOfDoorFails_Ljava_lang_Long_);
            return cb_incrementNumberOfDoorFails_Ljava_lang_Long_;
        }

        static void n_IncrementNumberOfDoorFails_Ljava_lang_Long_ (nint jnienv, nint native__this, nint native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DK.Talvatro.Lib.Model.DoorUnit> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The Long argument is wrapped with DoNotTransfer because Java keeps ownership; it may
            // be null.
            var p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.IncrementNumberOfDoorFails (p0);
        }
        #pragma warning restore 0169

        /// <summary>
        /// Accepts a nullable java.lang.Long; nothing is returned.
        /// </summary>
        [Register ("incrementNumberOfDoorFails", "(Ljava/lang/Long;)V", "GetIncrementNumberOfDoorFails_Ljava_lang_Long_Handler")]
        public virtual unsafe void IncrementNumberOfDoorFails (global::Java.Lang.Long? p0)
        {
            const string __id = "incrementNumberOfDoorFails.(Ljava/lang/Long;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null p0 is passed to Java as a null reference.
                __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the Long wrapper alive until the void call has returned.
                global::System.GC.KeepAlive (p0);
            }
        }

    }
}
