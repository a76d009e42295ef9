/*
 * Exposes the Java class dk/talvatro/ep/Key to managed code as a wrapper whose properties and
 * methods each forward to the matching Java method over JNI through the shared static _members
 * table. Strings and byte arrays are turned into JNI local references before a call and released
 * afterwards; byte arrays are also copied back so that changes made on the far side become visible
 * to the caller. In the other direction, each static n_ function is an entry point that Java can
 * call. Each one finds the managed wrapper for the Java object and runs the virtual member, so a
 * managed subclass override takes effect. The Get...Handler functions, named in the third argument
 * of each Register attribute, build those entry-point delegates once and cache them in static
 * fields.
 */
using Android.Runtime;
using Java.Interop;
using System;
namespace DK.Talvatro.EP {
    [global::Android.Runtime.Register ("dk/talvatro/ep/Key", DoNotGenerateAcw=true)]
    public class Key : global::Java.Lang.Object {
        /// <summary>
        /// All method lookups for this type go through these members, which are bound to the Java
        /// class dk/talvatro/ep/Key.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("dk/talvatro/ep/Key", typeof (Key));
        /// <summary>
        /// Raw JNI class handle for dk/talvatro/ep/Key, read from the shared member table; the new
        /// modifier hides the base class member of the same name.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the base Java.Lang.Object machinery this class's member table, so lookups made
        /// through the base use dk/talvatro/ep/Key rather than java/lang/Object.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Java class handle the base class uses as its reference point for this type; it comes
        /// from the same table as class_ref, so the two always agree.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Managed counterpart of ThresholdClass, taken from the member table, which was built with
        /// typeof(Key).
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps a Java reference that already exists instead of creating one; transfer decides
        /// whether this wrapper takes over the reference or leaves it with the caller.
        /// </summary>
        protected Key (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Creates a new Java object through its no-argument constructor and binds it to this
        /// wrapper.
        /// </summary>
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe Key () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns early when a Java peer is already bound, so no second Java object is created
            // for the same managed instance.
            if (Handle != IntPtr.Zero)
                return;

            const string __id = "()V";
            // Passing GetType() lets a managed subclass create an instance of its own Java type
            // rather than of dk/talvatro/ep/Key.
            var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
            // The wrapper takes over the local reference returned by the start step; the handle
            // must be in place before the finish step, because that step is handed this wrapper as
            // its target.
            SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance (__id, this, null);
        }

        /// <summary>
        /// Creates a Java object through the constructor that takes three strings and two byte
        /// arrays, which are passed in the order p0 to p4.
        /// </summary>
        [global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;[B[B)V", "")]
        public unsafe Key (string? p0, string? p1, string? p2, byte[]? p3, byte[]? p4)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same early return as the no-argument constructor: an already bound peer means no
            // Java object is created here.
            if (Handle != IntPtr.Zero)
                return;

            // Each string becomes a JNI local reference; all three are released in the finally
            // block whether or not creation succeeds.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            IntPtr native_p1 = JNIEnv.NewString (p1);
            IntPtr native_p2 = JNIEnv.NewString (p2);
            // The byte arrays are copied into new Java arrays; after the constructor runs, their
            // contents are copied back into p3 and p4.
            IntPtr native_p3 = JNIEnv.NewArray (p3);
            IntPtr native_p4 = JNIEnv.NewArray (p4);
            try {
                // A five-slot argument block on the stack, filled in the same order as the Java
                // signature: three strings, then two arrays.
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (native_p0);
                __args [1] = new JniArgumentValue (native_p1);
                __args [2] = new JniArgumentValue (native_p2);
                __args [3] = new JniArgumentValue (native_p3);
                __args [4] = new JniArgumentValue (native_p4);
                var __id = "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;[B[B)V";
                var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
                // As in the no-argument constructor, the handle is set between the start and
                // finish steps so the finish step can act on this wrapper.
                SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                // String references are deleted unconditionally; the array references are handled
                // below because they first need their contents copied back.
                JNIEnv.DeleteLocalRef (native_p0);
                JNIEnv.DeleteLocalRef (native_p1);
                JNIEnv.DeleteLocalRef (native_p2);
                // Copies the Java array back into the caller's array before releasing it, so an
                // element the Java constructor changed is also changed in p3; for example, a 0
                // written at index 2 on the Java side appears at p3[2].
                if (p3 != null) {
                    JNIEnv.CopyArray (native_p3, p3);
                    JNIEnv.DeleteLocalRef (native_p3);
                }
                if (p4 != null) {
                    JNIEnv.CopyArray (native_p4, p4);
                    JNIEnv.DeleteLocalRef (native_p4);
                }
                // Keeps both managed arrays reachable until the copy-back above has finished.
                GC.KeepAlive (p3);
                GC.KeepAlive (p4);
            }
        }

        /// <summary>
        /// Cached delegate for the getBluetoothAddress entry point; it stays null until its handler
        /// function first runs.
        /// </summary>
        static Delegate? cb_getBluetoothAddress;
        /// <summary>
        /// Named in the Register attribute on the BluetoothAddress getter; it wraps
        /// n_GetBluetoothAddress in a delegate on the first call and returns the same delegate on
        /// every later call.
        /// </summary>
        static Delegate GetGetBluetoothAddressHandler ()
        {
            if (cb_getBluetoothAddress == null)
                cb_getBluetoothAddress = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBluetoothAddress);
            return cb_getBluetoothAddress;
        }

        /// <summary>
        /// Entry point for Java calls to getBluetoothAddress on an object backed by a managed
        /// subclass.
        /// </summary>
        static IntPtr n_GetBluetoothAddress (IntPtr jnienv, IntPtr native__this)
        {
            // Looks up the managed wrapper for the Java this without taking ownership, since the
            // reference belongs to the JNI caller.
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Reads through the virtual property, so a subclass override supplies the value, and
            // hands Java a newly created Java string.
            return JNIEnv.NewString (__this.BluetoothAddress);
        }

        /// <summary>
        /// Cached delegate for the setBluetoothAddress entry point, built by the handler below on
        /// its first use.
        /// </summary>
        static Delegate? cb_setBluetoothAddress_Ljava_lang_String_;
        static Delegate GetSetBluetoothAddress_Ljava_lang_String_Handler ()
        {
            if (cb_setBluetoothAddress_Ljava_lang_String_ == null)
                cb_setBluetoothAddress_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetBluetoothAddress_Ljava_lang_String_);
            return cb_setBluetoothAddress_Ljava_lang_String_;
        }

        /// <summary>
        /// Entry point for Java calls to setBluetoothAddress: it converts the incoming Java string
        /// and assigns it through the virtual property.
        /// </summary>
        static void n_SetBluetoothAddress_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The string reference belongs to the caller, so it is read here but not released.
            var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
            __this.BluetoothAddress = p0;
        }

        /// <summary>
        /// String property whose getter and setter call the Java methods getBluetoothAddress and
        /// setBluetoothAddress.
        /// </summary>
        public virtual unsafe string? BluetoothAddress {
            [Register ("getBluetoothAddress", "()Ljava/lang/String;", "GetGetBluetoothAddressHandler")]
            get {
                const string __id = "getBluetoothAddress.()Ljava/lang/String;";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // TransferLocalRef lets the conversion release the local reference that the
                    // Java call returned once the managed string has been made.
                    return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
            [Register ("setBluetoothAddress", "(Ljava/lang/String;)V", "GetSetBluetoothAddress_Ljava_lang_String_Handler")]
            set {
                const string __id = "setBluetoothAddress.(Ljava/lang/String;)V";
                // The value is passed as a one-element stack argument block, and the finally block
                // deletes its local reference even if the Java call throws.
                IntPtr native_value = JNIEnv.NewString (value);
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Cached delegate for the getHardwareVersion entry point; it follows the same pattern as
        /// the BluetoothAddress delegates.
        /// </summary>
        static Delegate? cb_getHardwareVersion;
        static Delegate GetGetHardwareVersionHandler ()
        {
            if (cb_getHardwareVersion == null)
                cb_getHardwareVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHardwareVersion);
            return cb_getHardwareVersion;
        }

        /// <summary>
        /// Gives Java the value of the virtual HardwareVersion property as a new Java string.
        /// </summary>
        static IntPtr n_GetHardwareVersion (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.NewString (__this.HardwareVersion);
        }

        /// <summary>
        /// Cached delegate for the setHardwareVersion entry point.
        /// </summary>
        static Delegate? cb_setHardwareVersion_Ljava_lang_String_;
        static Delegate GetSetHardwareVersion_Ljava_lang_String_Handler ()
        {
            if (cb_setHardwareVersion_Ljava_lang_String_ == null)
                cb_setHardwareVersion_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetHardwareVersion_Ljava_lang_String_);
            return cb_setHardwareVersion_Ljava_lang_String_;
        }

        /// <summary>
        /// Converts the Java string argument without taking ownership and stores it through the
        /// virtual property.
        /// </summary>
        static void n_SetHardwareVersion_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
            __this.HardwareVersion = p0;
        }

        /// <summary>
        /// String property mapped to getHardwareVersion and setHardwareVersion; the marshaling
        /// matches BluetoothAddress.
        /// </summary>
        public virtual unsafe string? HardwareVersion {
            [Register ("getHardwareVersion", "()Ljava/lang/String;", "GetGetHardwareVersionHandler")]
            get {
                const string __id = "getHardwareVersion.()Ljava/lang/String;";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
            [Register ("setHardwareVersion", "(Ljava/lang/String;)V", "GetSetHardwareVersion_Ljava_lang_String_Handler")]
            set {
                const string __id = "setHardwareVersion.(Ljava/lang/String;)V";
                // The Java string made for the call is released in the finally block, so a failed
                // call does not leak the reference.
                IntPtr native_value = JNIEnv.NewString (value);
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Cached delegate for the getHwVersion entry point; its delegate type returns an int
        /// rather than a reference.
        /// </summary>
        static Delegate? cb_getHwVersion;
        static Delegate GetGetHwVersionHandler ()
        {
            if (cb_getHwVersion == null)
                cb_getHwVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHwVersion);
            return cb_getHwVersion;
        }

        /// <summary>
        /// Returns the int straight to Java; no conversion or reference handling is needed.
        /// </summary>
        static int n_GetHwVersion (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.HwVersion;
        }

        /// <summary>
        /// Cached delegate for the setHwVersion entry point, which takes an int.
        /// </summary>
        static Delegate? cb_setHwVersion_I;
        static Delegate GetSetHwVersion_IHandler ()
        {
            if (cb_setHwVersion_I == null)
                cb_setHwVersion_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetHwVersion_I);
            return cb_setHwVersion_I;
        }

        /// <summary>
        /// Assigns the int received from Java through the virtual property.
        /// </summary>
        static void n_SetHwVersion_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.HwVersion = p0;
        }

        /// <summary>
        /// Int property mapped to getHwVersion and setHwVersion.
        /// </summary>
        public virtual unsafe int HwVersion {
            [Register ("getHwVersion", "()I", "GetGetHwVersionHandler")]
            get {
                const string __id = "getHwVersion.()I";
                try {
                    return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                } finally {
                }
            }
            [Register ("setHwVersion", "(I)V", "GetSetHwVersion_IHandler")]
            set {
                const string __id = "setHwVersion.(I)V";
                // An int travels by value inside the argument block, so, unlike the string
                // setters, there is no local reference and no finally block to release it.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            }
        }

        /// <summary>
        /// Cached delegate for the getMajorSWVersion entry point.
        /// </summary>
        static Delegate? cb_getMajorSWVersion;
        static Delegate GetGetMajorSWVersionHandler ()
        {
            if (cb_getMajorSWVersion == null)
                cb_getMajorSWVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMajorSWVersion);
            return cb_getMajorSWVersion;
        }

        /// <summary>
        /// Returns the virtual MajorSWVersion value to Java.
        /// </summary>
        static int n_GetMajorSWVersion (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.MajorSWVersion;
        }

        /// <summary>
        /// Read-only int property: only getMajorSWVersion is registered, so this is the one version
        /// value with no setter and no set entry point.
        /// </summary>
        public virtual unsafe int MajorSWVersion {
            [Register ("getMajorSWVersion", "()I", "GetGetMajorSWVersionHandler")]
            get {
                const string __id = "getMajorSWVersion.()I";
                try {
                    return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                } finally {
                }
            }
        }

        /// <summary>
        /// Cached delegate for the getSoftwareVersion entry point.
        /// </summary>
        static Delegate? cb_getSoftwareVersion;
        static Delegate GetGetSoftwareVersionHandler ()
        {
            if (cb_getSoftwareVersion == null)
                cb_getSoftwareVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSoftwareVersion);
            return cb_getSoftwareVersion;
        }

        /// <summary>
        /// Gives Java the value of the virtual SoftwareVersion property as a new Java string.
        /// </summary>
        static IntPtr n_GetSoftwareVersion (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.NewString (__this.SoftwareVersion);
        }

        /// <summary>
        /// Cached delegate for the setSoftwareVersion entry point.
        /// </summary>
        static Delegate? cb_setSoftwareVersion_Ljava_lang_String_;
        static Delegate GetSetSoftwareVersion_Ljava_lang_String_Handler ()
        {
            if (cb_setSoftwareVersion_Ljava_lang_String_ == null)
                cb_setSoftwareVersion_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSoftwareVersion_Ljava_lang_String_);
            return cb_setSoftwareVersion_Ljava_lang_String_;
        }

        /// <summary>
        /// Converts the incoming Java string without taking ownership and assigns it through the
        /// virtual property.
        /// </summary>
        static void n_SetSoftwareVersion_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
            __this.SoftwareVersion = p0;
        }

        /// <summary>
        /// String property mapped to getSoftwareVersion and setSoftwareVersion; it is separate from
        /// the int SwVersion below, and each calls a different Java method.
        /// </summary>
        public virtual unsafe string? SoftwareVersion {
            [Register ("getSoftwareVersion", "()Ljava/lang/String;", "GetGetSoftwareVersionHandler")]
            get {
                const string __id = "getSoftwareVersion.()Ljava/lang/String;";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
            [Register ("setSoftwareVersion", "(Ljava/lang/String;)V", "GetSetSoftwareVersion_Ljava_lang_String_Handler")]
            set {
                const string __id = "setSoftwareVersion.(Ljava/lang/String;)V";
                IntPtr native_value = JNIEnv.NewString (value);
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Cached delegate for the getSwVersion entry point.
        /// </summary>
        static Delegate? cb_getSwVersion;
        static Delegate GetGetSwVersionHandler ()
        {
            if (cb_getSwVersion == null)
                cb_getSwVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSwVersion);
            return cb_getSwVersion;
        }

        /// <summary>
        /// Returns the virtual SwVersion value to Java as an int.
        /// </summary>
        static int n_GetSwVersion (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SwVersion;
        }

        /// <summary>
        /// Cached delegate for the setSwVersion entry point.
        /// </summary>
        static Delegate? cb_setSwVersion_I;
        static Delegate GetSetSwVersion_IHandler ()
        {
            if (cb_setSwVersion_I == null)
                cb_setSwVersion_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetSwVersion_I);
            return cb_setSwVersion_I;
        }

        /// <summary>
        /// Assigns the int received from Java through the virtual property.
        /// </summary>
        static void n_SetSwVersion_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.SwVersion = p0;
        }

        /// <summary>
        /// Int property mapped to getSwVersion and setSwVersion, marshaled by value like HwVersion.
        /// </summary>
        public virtual unsafe int SwVersion {
            [Register ("getSwVersion", "()I", "GetGetSwVersionHandler")]
            get {
                const string __id = "getSwVersion.()I";
                try {
                    return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                } finally {
                }
            }
            [Register ("setSwVersion", "(I)V", "GetSetSwVersion_IHandler")]
            set {
                const string __id = "setSwVersion.(I)V";
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            }
        }

        /// <summary>
        /// Cached delegate for the getAuthKey entry point; the L in its delegate type means it
        /// returns a reference, here a Java byte array.
        /// </summary>
        static Delegate? cb_getAuthKey;
        static Delegate GetGetAuthKeyHandler ()
        {
            if (cb_getAuthKey == null)
                cb_getAuthKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAuthKey);
            return cb_getAuthKey;
        }

        /// <summary>
        /// Entry point for Java calls to getAuthKey: it runs the virtual managed method and returns
        /// its bytes to Java.
        /// </summary>
        static IntPtr n_GetAuthKey (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Copies the managed result into a new Java byte array, so later changes on the
            // managed side do not reach what Java received.
            return JNIEnv.NewArray (__this.GetAuthKey ()!);
        }

        /// <summary>
        /// Calls the Java getAuthKey method and returns its byte[] result.
        /// </summary>
        [Register ("getAuthKey", "()[B", "GetGetAuthKeyHandler")]
        public virtual unsafe byte[]? GetAuthKey ()
        {
            const string __id = "getAuthKey.()[B";
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // The returned Java array is converted into a managed byte array, and
                // TransferLocalRef lets the conversion release the Java local reference
                // afterwards.
                return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
            } finally {
            }
        }

        /// <summary>
        /// Cached delegate for the getChangeKey entry point.
        /// </summary>
        static Delegate? cb_getChangeKey;
        static Delegate GetGetChangeKeyHandler ()
        {
            if (cb_getChangeKey == null)
                cb_getChangeKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetChangeKey);
            return cb_getChangeKey;
        }

        /// <summary>
        /// Runs the virtual GetChangeKey and copies the managed bytes into a new Java array for the
        /// caller.
        /// </summary>
        static IntPtr n_GetChangeKey (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.NewArray (__this.GetChangeKey ()!);
        }

        /// <summary>
        /// Calls the Java getChangeKey method; the array conversion and reference release work as
        /// in GetAuthKey.
        /// </summary>
        [Register ("getChangeKey", "()[B", "GetGetChangeKeyHandler")]
        public virtual unsafe byte[]? GetChangeKey ()
        {
            const string __id = "getChangeKey.()[B";
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
            } finally {
            }
        }

        /// <summary>
        /// Cached delegate for the getDeriveKey entry point.
        /// </summary>
        static Delegate? cb_getDeriveKey;
        static Delegate GetGetDeriveKeyHandler ()
        {
            if (cb_getDeriveKey == null)
                cb_getDeriveKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDeriveKey);
            return cb_getDeriveKey;
        }

        /// <summary>
        /// Runs the virtual GetDeriveKey and copies the managed bytes into a new Java array for the
        /// caller.
        /// </summary>
        static IntPtr n_GetDeriveKey (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.NewArray (__this.GetDeriveKey ()!);
        }

        /// <summary>
        /// Calls the Java getDeriveKey method; the array conversion and reference release work as
        /// in GetAuthKey.
        /// </summary>
        [Register ("getDeriveKey", "()[B", "GetGetDeriveKeyHandler")]
        public virtual unsafe byte[]? GetDeriveKey ()
        {
            const string __id = "getDeriveKey.()[B";
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
            } finally {
            }
        }

        /// <summary>
        /// Cached delegate for the setAuthKey entry point, built once by the handler below.
        /// </summary>
        static Delegate? cb_setAuthKey_arrayB;
        static Delegate GetSetAuthKey_arrayBHandler ()
        {
            if (cb_setAuthKey_arrayB == null)
                cb_setAuthKey_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAuthKey_arrayB);
            return cb_setAuthKey_arrayB;
        }

        /// <summary>
        /// Entry point for Java calls to setAuthKey on an object backed by a managed subclass.
        /// </summary>
        static void n_SetAuthKey_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Reads the Java array into a managed byte array; the Java reference stays owned by
            // the caller.
            var p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
            // Calls through the virtual method, so a subclass override receives the bytes.
            __this.SetAuthKey (p0!);
            // Writes the managed array back into the Java array after the call, so the Java caller
            // sees any change the override made; for example, a 0 written at index 0 on the
            // managed side also appears at index 0 on the Java side.
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
        }

        /// <summary>
        /// Passes a byte array to the Java setAuthKey method.
        /// </summary>
        [Register ("setAuthKey", "([B)V", "GetSetAuthKey_arrayBHandler")]
        public virtual unsafe void SetAuthKey (byte[]? p0)
        {
            const string __id = "setAuthKey.([B)V";
            // The bytes are copied into a new Java array for the call rather than shared with it.
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (native_p0);
            try {
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // After the call, the Java array's contents are copied back into p0 so that
                // changes made on the Java side show up in the caller's array; the local reference
                // is then deleted.
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
                // Keeps p0 reachable until the copy-back has finished.
                GC.KeepAlive (p0);
            }
        }

        /// <summary>
        /// Cached delegate for the setChangeKey entry point.
        /// </summary>
        static Delegate? cb_setChangeKey_arrayB;
        static Delegate GetSetChangeKey_arrayBHandler ()
        {
            if (cb_setChangeKey_arrayB == null)
                cb_setChangeKey_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetChangeKey_arrayB);
            return cb_setChangeKey_arrayB;
        }

        /// <summary>
        /// Converts the Java array, calls the virtual SetChangeKey, then copies any managed changes
        /// back into the Java array, as n_SetAuthKey_arrayB does.
        /// </summary>
        static void n_SetChangeKey_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
            __this.SetChangeKey (p0!);
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
        }

        /// <summary>
        /// Passes a byte array to the Java setChangeKey method, with the same copy-in and copy-back
        /// as SetAuthKey.
        /// </summary>
        [Register ("setChangeKey", "([B)V", "GetSetChangeKey_arrayBHandler")]
        public virtual unsafe void SetChangeKey (byte[]? p0)
        {
            const string __id = "setChangeKey.([B)V";
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (native_p0);
            try {
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Copies the Java side's contents back into p0 before releasing the local
                // reference.
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
                GC.KeepAlive (p0);
            }
        }

        /// <summary>
        /// Cached delegate for the setDeriveKey entry point.
        /// </summary>
        static Delegate? cb_setDeriveKey_arrayB;
        static Delegate GetSetDeriveKey_arrayBHandler ()
        {
            if (cb_setDeriveKey_arrayB == null)
                cb_setDeriveKey_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDeriveKey_arrayB);
            return cb_setDeriveKey_arrayB;
        }

        /// <summary>
        /// Converts the Java array, calls the virtual SetDeriveKey, then writes managed changes
        /// back into the Java array.
        /// </summary>
        static void n_SetDeriveKey_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
            __this.SetDeriveKey (p0!);
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
        }

        /// <summary>
        /// Passes a byte array to the Java setDeriveKey method, with the same copy-in and copy-back
        /// as SetAuthKey.
        /// </summary>
        [Register ("setDeriveKey", "([B)V", "GetSetDeriveKey_arrayBHandler")]
        public virtual unsafe void SetDeriveKey (byte[]? p0)
        {
            const string __id = "setDeriveKey.([B)V";
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (native_p0);
            try {
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Copies the Java side's contents back into p0 and then releases the local
                // reference.
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
                GC.KeepAlive (p0);
            }
        }

    }
}
